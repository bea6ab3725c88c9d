/*
 * Requests a banner for one slot when the object starts, then polls the mediation agent until it
 * is ready, shows it, and hides it again when the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppoBanner : MonoBehaviour {

    private string slot_id = "YOUR_BANNER_SLOT_ID";

    // Use this for initialization
    void Start ()
    {
        NBMediation.Agent.loadBanner(slot_id);

        StartCoroutine(ShowBannerWhenReady());
    }

    IEnumerator ShowBannerWhenReady()
    {
        // Checks every half second; if the slot never becomes ready, the coroutine keeps waiting
        // until the object is destroyed.
        while (!NBMediation.Agent.isBannerReady(slot_id))
        {
            yield return new WaitForSeconds(0.5f);
        }
        NBMediation.Agent.showBanner(slot_id);
    }
    void OnDestroy()
    {
        NBMediation.Agent.hideBanner(slot_id, true);
    }

}
