/*
 * Drives an NGUI building-menu button whose visible parts sit under a child named "Main".
 * SetActive fills that child's icon, label and collider. PlayEffect hides "Main" for a delay, then
 * plays the start clip at a given speed and enables every child collider. DePlayEffect plays the
 * end clip, disables the colliders and deactivates the whole object 0.25 seconds later. The delay
 * saved by playEffect is reused by hidePlayEffect, and the start clip's speed is read back when
 * DePlayEffect derives the end clip's speed.
 */
using UnityEngine;
using Sword;

public class BuildingButton: MonoBehaviour
{
    private const string START_ANIMATION = "buildingbtnstart";
    private const string END_ANIMATION = "buildingbtnend";

    public string Id;
    public string Text;
    public string Icon;

    private Transform _mainTf;
    /// <summary>
    /// Finds the "Main" child on first access and caches it; later reads skip the search.
    /// </summary>
    public Transform mainTf { get {
        if(_mainTf == null)
        {
            _mainTf = this.transform.FindChild("Main");
        }
        return _mainTf; 
    } }
    private UISprite _spriteIcon;
    private UILabel _labelName;
    private BoxCollider _box;

    private float _delay;
    private bool bInited = false;

    void getChildObject()
    {
        _spriteIcon = mainTf.FindChild("Sprite").GetComponent<UISprite>();
        _labelName = mainTf.FindChild("Text").GetComponent<UILabel>();
        _box = mainTf.GetComponent<BoxCollider>();
    }

    public void SetActive(bool isActive)
    {
        // The icon, label and collider are looked up only on the first SetActive call, so "Main"
        // must already hold "Sprite" and "Text" children by then.
        if (!bInited)
        {
            getChildObject();
            bInited = true;
        }

        // An inactive button shows Icon with "2" appended, so Icon "x" becomes "x2", and its
        // collider stops taking clicks.
        _spriteIcon.spriteName = isActive ? Icon : Icon + "2";
        _box.enabled = isActive;
        _labelName.text = Text;
    }

    public void PlayEffect(float delay, float speed)
    {
        // Turning the object off and on again stops any coroutines still running on it, so a
        // pending delay or hide from an earlier call can't fire after this one.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        StartCoroutine(playEffect(delay, speed));
    }

    System.Collections.IEnumerator playEffect(float delay, float speed)
    {
        this._delay = delay;

        mainTf.gameObject.SetActive(false);

        yield return new WaitForSeconds(delay);

        mainTf.gameObject.SetActive(true);

        animation[START_ANIMATION].speed = speed;

        animation.Stop();
        animation.Play(START_ANIMATION);

        BoxCollider[] boxs = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in boxs)
        {
            box.enabled = true;
        }
    }

    public void DePlayEffect()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        // The end speed is 4 divided by the start speed, so a start speed of 2 gives 2 and a start
        // speed of 0.5 gives 8.
        animation[END_ANIMATION].speed = 4 / animation[START_ANIMATION].speed;

        animation.Stop();
        animation.Play(END_ANIMATION);

        BoxCollider[] boxs = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in boxs)
        {
            box.enabled = false;
        }

        // Unity cannot start a coroutine on an object that is inactive in the hierarchy, so both
        // delayed steps are skipped in that case.
        if (gameObject.activeInHierarchy)
        {
            // dePlayEffect deactivates the object after 0.25 s, and deactivation stops the other
            // coroutine. The replay in hidePlayEffect therefore only runs when the saved delay is
            // shorter than that.
            StartCoroutine(dePlayEffect());
            StartCoroutine(hidePlayEffect());
        }
    }

    System.Collections.IEnumerator hidePlayEffect()
    {
        yield return new WaitForSeconds(this._delay);
        animation[END_ANIMATION].speed = animation[START_ANIMATION].speed;

        animation.Stop();
        animation.Play(END_ANIMATION);
    }

    System.Collections.IEnumerator dePlayEffect()
    {
        yield return new WaitForSeconds(0.25f);
        this.gameObject.SetActive(false);
    }
}
