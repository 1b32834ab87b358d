using UnityEngine;

// Loads levelName when the TBTap on this object is tapped.
[RequireComponent(typeof(TBTap))]
public class LoadLevelOnTBTap : MonoBehaviour
{
    public string levelName;

    void Start()
    {
        GetComponent<TBTap>().OnTap += Tapped;
    }

    private void Tapped(TBTap sender)
    {
        Loading.LoadScene(levelName);
    }
}
