/*
 * Animates one notification row. It grows into the layout and can be swiped sideways to fade out.
 * If released while still visible, it snaps back. It removes itself after five seconds in any
 * case. Update drives the grow, drag and swipe-removal steps from per-frame timers. Two coroutines
 * handle the bounce-back and the timed slide-out, and the field t is shared by the bounce and
 * swipe-removal paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class NotificationPanel : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    private Vector3 startPos;
    private Vector3 startMousePos;
    private Vector3 currentMousePos;
    private Vector3 currentPos;
    private CanvasGroup canvasGroup;
	private bool bounceBack;
    Vector3 defaultPos;
	bool touching;
	bool RemoveNotification;
	bool added;
    /// <summary>
    /// Each panel keeps its own timers.
    /// </summary>
    float t=0;
    float t2 = 0;
    float FadeOutValue;
    public void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
		added = true;
        StartCoroutine(RemoveNotificationPanel());
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        touching = true;
        startPos = GetComponent<RectTransform>().anchoredPosition;
        startMousePos = Input.mousePosition;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
    }
	void Update () {
		if(added)
		{
            // t2 gains 5 per second, so the height goes from 0 to 100 in 0.2 s. Lerp clamps t2 at
            // 1, which makes the exact check for 100 reachable.
            t2 = t2 + 5*Time.deltaTime;
            GetComponent<LayoutElement>().preferredHeight = Mathf.Lerp(0, 100, t2);
            if(GetComponent<LayoutElement>().preferredHeight==100)
            {
                added = false;
                t2 = 0;
            }
        }
		if (touching) {
			if (Input.GetMouseButton (0)) {
				currentMousePos = Input.mousePosition;
				currentPos = GetComponent<RectTransform> ().anchoredPosition;
				Vector3 offset = currentMousePos - startMousePos;
				Vector3 pos = startPos + offset;
                // Dragging either way gives a negative FadeOutValue; for example, a 40 px drag to
                // the left makes offset.x −40 and alpha 0.6.
                if (startPos.x > currentPos.x)
                {
                    FadeOutValue = offset.x / 100;
                }
                else if(startPos.x < currentPos.x)
                {
                    FadeOutValue = -offset.x / 100;
                }
                canvasGroup.alpha =1+FadeOutValue;
				GetComponent<RectTransform> ().anchoredPosition = new Vector3 (pos.x, startPos.y, startPos.z);
			} else {
                // On release, a fully faded panel is queued for removal; otherwise one bounce step
                // starts each frame until touching clears.
                if (canvasGroup.alpha == 0)
                {
                    RemoveNotification = true;
				}
			  else if (touching)
                {
                    StartCoroutine(DoBounceBack());
                }                    
		}
			// This collapse sits inside the touching branch, so it advances only while touching is
			// still set; the height shrinks from 100 to 0 over 0.2 s before the object is
			// destroyed.
			if (RemoveNotification) {
            t = t + 5 * Time.deltaTime;
            GetComponent<LayoutElement>().preferredHeight = Mathf.Lerp(100, 0, t);

				if (GetComponent<LayoutElement> ().preferredHeight == 0) {
					Destroy (gameObject);
                    t = 0;
                    RemoveNotification = false;
                }
            }
		}
    }
    IEnumerator DoBounceBack()
    {
        // Each call performs a single step, moving x toward the press position by the shared t.
        // Touching is cleared only when the position equals (125, currentPos.y).
        t = t + 10 * Time.deltaTime;
        canvasGroup.alpha =1;
        GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Lerp(currentPos.x, startPos.x,t), startPos.y,0);
        if (GetComponent<RectTransform>().anchoredPosition == new Vector2(125, currentPos.y))
        {
            touching = false;
            t = 0;
        }
        yield return null;
    }
    IEnumerator RemoveNotificationPanel()
    {
        // After the wait, the panel slides to x = −125 and fades to alpha 0 over 0.3 s, then
        // destroys itself. The local t here hides the field of the same name.
        yield return new WaitForSeconds(5);
        startPos = GetComponent<RectTransform>().anchoredPosition;
        float speed = .3f;
        float t = 0;
        while (speed> t)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector3(Mathf.Lerp(startPos.x, -125, t / speed), startPos.y, 0);
            canvasGroup.alpha = Mathf.Lerp(1, 0, t / speed);
            t = t + Time.deltaTime;
            yield return 0;
        }
        Destroy(gameObject);
    }
}
