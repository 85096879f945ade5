using UnityEngine;
using System.Collections;

public class UIAnimations : MonoBehaviour
{
    /// <summary>
    /// Zooms the in.
    /// </summary>
    public void ZoomIn()
    {
        StartCoroutine(ZoomInCoroutine());
    }

    /// <summary>
    /// Zooms the in build.
    /// </summary>
    public void ZoomInBuild()
    {
        StartCoroutine(BuildUIAnimationIN());
    }

    /// <summary>
    /// Zooms the in slow.
    /// </summary>
    public void ZoomInSlow()
    {
        StartCoroutine(ZoomInSlowCoroutine());
    }

    /// <summary>
    /// Zooms the out.
    /// </summary>
    public void ZoomOut()
    {
        StartCoroutine(ZoomOutCoroutine());
    }

    /// <summary>
    /// Starts the preloader.
    /// </summary>
    public void StartPreloader()
    {
        StartCoroutine(ZoomOutCoroutine());
    }

    /// <summary>
    /// Zooms the in coroutine.
    /// </summary>
    IEnumerator ZoomInCoroutine()
    {
        //Set Alpha to 0
        GetComponent<CanvasGroup>().alpha = 0;

        //Zoom in animation - Fade in
        float speed = 0.2f, t = 0;
        while (GetComponent<CanvasGroup>().alpha != 1)
        {
            GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(3, 1, t / speed), Mathf.Lerp(3, 1, t / speed), Mathf.Lerp(3, 1, t / speed));
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, t / speed);
            t += Time.unscaledDeltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Zooms the in slow coroutine.
    /// </summary>
    IEnumerator ZoomInSlowCoroutine()
    {
        //Set Alpha to 0
        GetComponent<CanvasGroup>().alpha = 0;

        //Zoom in animation - Fade in
        yield return new WaitForSeconds(0.4f);
        float speed = 0.2f * Time.timeScale, t = 0;
        GetComponent<RectTransform>().localScale = new Vector3(3, 3, 3);
        while (GetComponent<RectTransform>().localScale != new Vector3(1, 1, 1))
        {
            GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(3, 1, t / speed), Mathf.Lerp(3, 1, t / speed), Mathf.Lerp(3, 1, t / speed));
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, t / speed);
            t += Time.deltaTime;
            yield return null;
        }

    }


    /// <summary>
    /// Zooms the out coroutine.
    /// </summary>
    IEnumerator ZoomOutCoroutine()
    {
        //Zoom out animation - Fade out
        float speed = 0.2f, t = 0;
        GetComponent<CanvasGroup>().alpha = 1;
        while (GetComponent<CanvasGroup>().alpha != 0)
        {
            GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(1, 3, t / speed), Mathf.Lerp(1, 3, t / speed), Mathf.Lerp(1, 3, t / speed));
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t / speed);
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Builds the UI animation in.
    /// </summary>
    public IEnumerator BuildUIAnimationIN()
    {
        //Zoom in animation - Fade in
        GetComponent<CanvasGroup>().alpha = 0;
        float speed = 0.2f, t = 0;
        while (GetComponent<CanvasGroup>().alpha != 1)
        {
            GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(1, 0.83f, t / speed), Mathf.Lerp(1, 0.83f, t / speed), Mathf.Lerp(1, 0.83f, t / speed));
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, t / speed);
            t += Time.unscaledDeltaTime;
            yield return null;
        }
    }


    /// <summary>
    /// Builds the UI animation out.
    /// </summary>
    public IEnumerator BuildUIAnimationOUT()
    {
        //Zoom out animation - Fade out
        float speed = 0.2f, t = 0;
        GetComponent<CanvasGroup>().alpha = 1;
        while (GetComponent<CanvasGroup>().alpha != 0)
        {
            GetComponent<RectTransform>().localScale = new Vector3(Mathf.Lerp(0.83f, 1, t / speed), Mathf.Lerp(0.83f, 1, t / speed), Mathf.Lerp(1, 1, t / speed));
            GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, t / speed);
            t += Time.unscaledDeltaTime;
            yield return null;
        }

        transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Texts the animation.
    /// </summary>
    public IEnumerator TextAnimation()
    {
        //Zoom in animation - Fade in
        float speed = 5, t = 0;
        while (speed + 0.1f > t)
        {
            transform.localScale = new Vector3(Mathf.Lerp(0, 1, t / speed), Mathf.Lerp(0, 1, t / speed), Mathf.Lerp(0, 1, t / speed));
            t += Time.unscaledDeltaTime;
            yield return null;
        }

    }
}
