using UnityEngine;

/// <summary>
/// Hands the road-bend offset to this object's mesh renderers each frame, as CarControl does for
/// the car.
/// </summary>
public class UpdateCurvedVector : MonoBehaviour
{
	private MeshRenderer[] meshRenderers;

	void Start()
	{
		meshRenderers = GetComponentsInChildren<MeshRenderer> ();
	}

	void Update()
	{
		GameUtil.SetCurVect (meshRenderers, CurvedControl.Inst.curVect);
	}
}
