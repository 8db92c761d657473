/*
 * Shows the name of the last loaded car as the title, with the subtitle always hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitleCar : UIBaseModule {

	public Text title;
	public Text subtitle;

	public override void initialize() {

		KitUtil.enhance( title.   gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1.0f );
		KitUtil.enhance( subtitle.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1.0f );
	}

	public override void updateUI() {

		// The profile's last-loaded index picks both the car item and its name. Locked and
		// unlocked cars get the same title and a hidden subtitle.
		int nLastCarLoaded = Profile.getLastCarLoaded();
		CarItem car        = Profile.mItemCar[ nLastCarLoaded ];

		if( car.isLocked() ) {

			title.text = Strings.getCarName( nLastCarLoaded, true );
			title.enabled = true;

			subtitle.enabled = false;
		}
		else {
			title.text = Strings.getCarName( nLastCarLoaded, true );
			title.enabled = true;

			subtitle.enabled = false;
		}
	}
}
