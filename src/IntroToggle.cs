/*
 * Introduction shows every toggle group, then hides them after autoShutoffTime seconds. A second
 * call starts another timer without cancelling the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroToggle : MonoBehaviour {

    public List<GameObject> toggleGroups;
    public float autoShutoffTime = 1f;

    public void Introduction()
    {
        ToggleGroupVis(true);
        StartCoroutine(AutoShutOff());
    }

    IEnumerator AutoShutOff()
    {
        yield return new WaitForSeconds(autoShutoffTime);
        ToggleGroupVis(false);
    }

    void ToggleGroupVis(bool isVisible)
    {
        foreach(GameObject go in toggleGroups)
        {
            go.SetActive(isVisible);
        }
    }
}
