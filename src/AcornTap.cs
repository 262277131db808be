/*
 * Collects a tappable acorn: a tap, or 15 seconds without one, plays a sound, detaches the acorn
 * from its animated parent, slides it over 0.4 seconds to the root's AcornReference child, then
 * adds acornsToAdd through GameEconomyManager and destroys it. Start must run first, since it
 * wires the button and caches the parent that OnAnimationEnd destroys once its last acorn leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AcornTap : MonoBehaviour
{
    [HideInInspector]
    public int acornsToAdd;

    private bool deleteParent = false;
    private GameObject parentObject;

    private bool runTimer;
    private float lifeTime;

    void Start()
    {
        GetComponent<Button>().targetGraphic = transform.FindChild("Image_TapArea").GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(OnClickAcorn);
        // Cached because OnClickAcorn reparents this acorn, after which transform.parent no longer
        // points here.
        parentObject = transform.parent.gameObject;

        lifeTime = 0;
        runTimer = true;
    }

    void Update()
    {
        if (runTimer)
        {
            lifeTime += Time.deltaTime;

            if (lifeTime >= 15f)
            {
                // OnClickAcorn clears runTimer, so this fires at most once.
                OnClickAcorn();
            }
        }
    }

    public void OnClickAcorn()
    {
        SoundManager.Instance.PlayClip("Sounds/Hub/hub_collect acorns");

        runTimer = false;
        // A flying acorn takes no second tap, as the handler below runs once per acorn.
        GetComponent<Button>().enabled = false;
        transform.parent.GetComponent<Animator>().enabled = false;

        // Checked before SetParent below moves this acorn out, which would lower the count.
        if (transform.parent.childCount == 1)
        {
            deleteParent = true;
        }
        else
        {
            deleteParent = false;
        }

        transform.SetParent(transform.root, true);
        StartCoroutine(MoveAcornsToHUD());
        transform.GetChild(1).gameObject.SetActive(true);
    }

    IEnumerator MoveAcornsToHUD()
    {
        Vector3 startPos = transform.localPosition;
        Vector3 endPos = transform.root.FindChild("AcornReference").localPosition;

        float time = 0f;
        float totalTime = 0.4f;
        while (time < totalTime)
        {
            time += Time.deltaTime;
            // Lerp clamps t to 1, so with 0.15 s frames the third step (0.45 / 0.4) lands exactly
            // on endPos.
            transform.localPosition = Vector3.Lerp(startPos, endPos, time / totalTime);
            yield return true;
        }

        OnAnimationEnd();
	}

    public void OnAnimationEnd()
    {
        GameEconomyManager.AddAcorns(acornsToAdd);
        Destroy(gameObject);

        if (deleteParent)
        {
            Destroy(parentObject);
        }
    }
}
