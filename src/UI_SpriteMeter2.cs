using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_SpriteMeter2 : MonoBehaviour {

    public Image[] meterChits;

    public Color litColor;
    public Color unlitColor;

    // Use this for initialization
    IEnumerator Start () {
        // Every chit starts unlit.
        DisableAllChits();

        yield return null;
    }
	
	// Update is called once per frame
	void Update () {

    }

    public void SetSpriteMeterValue(int litChits) {
        SetSpriteMeterValue(litChits, false);
    }

    public void SetSpriteMeterValue(int litChits, bool animate) {

        // Stops an earlier fill so that it lights no chits past this value.
        StopAllCoroutines();
        StartCoroutine(UpdateOverallMeter_CR(litChits, animate));
    }


    IEnumerator UpdateOverallMeter_CR(int litChits, bool animate) {
        DisableAllChits();

        float animateDelay = 0.03f;

        // litChits is the number of chits lit from index 0. It must not exceed meterChits.Length, and 0
        // leaves every chit unlit.
        for (int i = 0; i < litChits; i++) {
            meterChits[i].color = litColor;

            if (animate) {
                // 0.03 s per chit, e.g. 10 chits fill in about 0.3 s.
                yield return new WaitForSeconds(animateDelay);
            }
        }

        yield return null;

    }

    void DisableAllChits(){
        foreach (Image chit in meterChits) {
            
            chit.color = unlitColor;
        }
    }
}
