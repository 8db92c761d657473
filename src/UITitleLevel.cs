/*
 * Shows the name of the level currently selected in the levels list, reading the list's item index
 * on each updateUI().
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitleLevel : UIBaseModule {

	public Text title;

	public override void initialize() {

		KitUtil.enhance( title.gameObject, false, true, true, UIManager.pThis.mColorText1, true, 1.0f );
	}

	public override void updateUI() {

		int nLevelIndex = UIManager.pThis.moduleLevels.list.getItemIndex();

		title.text = Strings.getLevelName( nLevelIndex, true, true, true, true );
	}
}
