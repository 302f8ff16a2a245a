/*
 * Makes a UIPanel under a UIStretch keep its visual size. It divides the panel's scale by the
 * stretch scale and widens the clip region to match. The panel is hidden while this happens and is
 * shown again after delayTime seconds. The component also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIPanelAdjust : MonoBehaviour {

    UIStretch uiStretch;
    UIPanel uiPanel;

    public float delayTime = 0.1f;
    float currTime; 
    public bool runOnce = true;

	// Use this for initialization
	void Start () {
        uiStretch = gameObject.GetComponentInParent<UIStretch>();
        // GetComponentInParent also checks this object; without a stretch or a panel the component
        // turns itself off.
        if (uiStretch == null) { enabled = false; return; }

        uiPanel = gameObject.GetComponent<UIPanel>();
        if (uiPanel == null) { enabled = false; return; }
        uiPanel.enabled = false;
	}

	// Update is called once per frame
	void Update () {
        if (runOnce) {
            runOnce = false;
            // The adjustment runs only on the first Update, or whenever runOnce is set again, and
            // restarts the hide delay.
            adjust();
            uiPanel.enabled = false;
            currTime = delayTime;
        }


        if (currTime <= 0) {
            if (!uiPanel.enabled) {
                uiPanel.enabled = true;
            }
        }else {
            currTime -= Time.deltaTime;
        }
	}

    void adjust() {
        Vector3 stretchScale = uiStretch.transform.localScale;
        Vector3 prevScale = uiPanel.transform.localScale;

        // A stretch scale of 2 with a previous panel scale of 1 sets the panel scale to 0.5 and
        // turns a clip width of 100 into 200.
        Vector3 adjustScale = Vector3.one;
        adjustScale.x /= stretchScale.x;
        adjustScale.y /= stretchScale.y;
        adjustScale.z /= stretchScale.z;
        uiPanel.transform.localScale = adjustScale;

        Vector4 baseClipRegion = uiPanel.baseClipRegion;
        baseClipRegion.z *= stretchScale.x * prevScale.x;
        baseClipRegion.w *= stretchScale.y * prevScale.y;
        uiPanel.baseClipRegion = baseClipRegion;

        uiPanel.Refresh();
    }
}
