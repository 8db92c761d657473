// Stands in for the colour-grading image effect (AmplifyColorEffect) put on a camera: it holds its
// look-up texture and whether it is enabled; nothing is rendered.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
	public Texture LutTexture;
}
