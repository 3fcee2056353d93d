// Stand-in for Unity Standard Assets' image effects (PostEffectsBase, ColorCorrectionCurves): behaviours that draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
	}

	public class ColorCorrectionCurves : PostEffectsBase
	{
	}
}
