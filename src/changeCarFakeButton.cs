/*
 * On click, hides every object in toDisable and then shows toEnable.
 */
using UnityEngine;

public class changeCarFakeButton : MonoBehaviour {

    public GameObject toEnable;
    public GameObject[] toDisable;

    private void OnClick() {
        foreach (var fake in toDisable) {
            fake.SetActive(false);
        }
        toEnable.SetActive(true);
    }

    void Update () {
	
	}
}
