/*
 * Forwards the NGUI click message on this object to mapPick.OnClick.
 */
using UnityEngine;
using I2.Loc;
public class StartMissionPick : MonoBehaviour{
	public MapPickElement mapPick;

	void OnClick(){

		mapPick.OnClick ();
	}
}
