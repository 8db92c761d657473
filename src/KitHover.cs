using UnityEngine;

/// <summary>
/// Makes a hint (a tutorial arrow, the unlock hand) bob up and down around the place it had when
/// startHover was called; stopHover puts it back there.
/// </summary>
public class KitHover : MonoBehaviour
{
	public float fAmplitude = 12f;
	public float fSpeed = 6f;

	private bool bHovering;
	private float fTimeStart;
	private Vector3 mPosition;

	public void startHover()
	{
		if (!bHovering)
		{
			mPosition = transform.localPosition;
		}

		bHovering = true;
		fTimeStart = Time.time;
	}

	public void stopHover()
	{
		if (!bHovering)
		{
			return;
		}

		bHovering = false;
		transform.localPosition = mPosition;
	}

	public void Update()
	{
		if (!bHovering)
		{
			return;
		}

		transform.localPosition = mPosition + new Vector3(0f, Mathf.Abs(Mathf.Sin((Time.time - fTimeStart) * fSpeed)) * fAmplitude, 0f);
	}
}
