/*
 * Lays out one thumbnail per page along a strip and lets a pointer pick one. SetPageList spreads
 * the previews across the canvas reference width. Pointer down and drag set myPageIndex to the
 * preview nearest the pointer's x, and a release inside the touch band opens that page.
 * ScalePreviews runs every frame while enabled, growing previews near the choice and lifting the
 * chosen one. A myPageIndex of -99 means no page is chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class UIPageSelector : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    /// <summary>
    /// Keeps the base anchored position so ScalePreviews can reset it each frame before lifting the
    /// chosen preview.
    /// </summary>
    public class Preview
    {
        public GameObject obj;
        public float x;
        public float y;
    }

    /// <summary>
    /// Height of the touch band in reference units, divided by the screen scale to get pixels.
    /// Example: a 1080-high reference on a 2160-pixel screen gives a scale of 0.5, so the band is
    /// 500 pixels.
    /// </summary>
    const float Y_TOUCH_MAX = 250.0f;
    const float PIVOT_X = 0.15f;
	
	int myPageIndex;

    List<Preview> myPreviewImages;
	
	public RectTransform rect;
    Vector2 myScreenScale;

	public void Awake()
	{
		myPreviewImages = new List<Preview>();
	}

    public void SetPageList(List<string> pages, GameObject canvas)
    {
        if (canvas == null)
        {
            return;
        }

		// Null or empty input returns early and keeps the current previews.
		if (pages == null || pages.Count == 0)
		{
			return;
		}

        foreach (Preview p in myPreviewImages)
        {
            Destroy(p.obj);
        }

        myPreviewImages.Clear();
        // Clears the choice so no old index points into the rebuilt list.
        myPageIndex = -99;

        int cnt = 0;
        foreach (string page in pages)
        {
            GameObject obj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UI/PreviewImage"));
            Transform trans = Utilities.FindChildByName(obj.transform, "Preview");
            trans.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Previews/" + page);
            obj.GetComponent<UIPreviewImage>().scene = page;

            myScreenScale = Utilities.ScreenScale(canvas);
            obj.GetComponent<RectTransform>().localScale = new Vector2(1.0f / myScreenScale.x, 1.0f / myScreenScale.y);
        
        
            obj.transform.SetParent(transform);
            // Example: with four pages and a reference width of 1920, x is 0, 480, 960 and 1440.
            float x = ((float)cnt / pages.Count) * canvas.GetComponent<CanvasScaler>().referenceResolution.x;
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0.0f);
            obj.GetComponent<RectTransform>().pivot = new Vector2(PIVOT_X, 0.0f);
            
            cnt++;

            Preview preview = new Preview();
            preview.obj = obj;
            preview.x = obj.GetComponent<RectTransform>().anchoredPosition.x;
            preview.y = obj.GetComponent<RectTransform>().anchoredPosition.y;

            myPreviewImages.Add(preview);
        }
    }

    void OnEnable()
    {
        StartCoroutine("ScalePreviews");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        RaycastResult result = eventData.pointerCurrentRaycast;
        UpdatePreviewImage(result.screenPosition.x);
    }

    public void OnDrag(PointerEventData data)
    {
        // Dragging above the band clears the choice, so releasing there opens nothing.
        if (data.position.y > Y_TOUCH_MAX / myScreenScale.y)
        {
            myPageIndex = -99;
        }
        else
        {
            UpdatePreviewImage(data.position.x);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.position.y < Y_TOUCH_MAX / myScreenScale.y && myPageIndex >= 0)
        {
            Singleton<AudioManager>.Instance.PlaySound(SoundGlobals.SoundType.BUTTON_PRESS, 1.0f, 0.1f);
            // Opens the chosen page; with none picked (-99) nothing opens.
            Singleton<GameManager>.Instance.StartPage(myPreviewImages[myPageIndex].obj.GetComponent<UIPreviewImage>().scene);
        }
		
        myPageIndex = -99;
    }

    public void UpdatePreviewImage(float x)
    {
        FindClosestPreviewImage(x, out myPageIndex);
    }
	
    GameObject FindClosestPreviewImage(float x, out int idx)
    {
        float minDist = float.PositiveInfinity;
        int minIdx = 0;
        float dist = 0.0f;
        int curIdx = 0;
        // Compares each preview's position x with the given x; on a tie, the earlier preview wins.
        foreach(Preview p in myPreviewImages)
        {
            dist = Mathf.Abs(p.obj.GetComponent<RectTransform>().position.x - x);
            if (dist < minDist)
            {
                minDist = dist;
                minIdx = curIdx;
            }
            curIdx++;
        }

        idx = minIdx;
        return myPreviewImages[minIdx].obj;
    }

    IEnumerator ScalePreviews()
    {
        float effectDist = 4.0f;
        float effectScale = 0.15f;
        float lastTickTime = Time.unscaledTime;
        int lastIndex = -99;

        while(true)
        {
            // The tick sounds at most once per 0.05 s of unscaled time. lastIndex changes only
            // when the tick sounds, so a change made within that gap still ticks on a later frame.
            if (lastIndex != myPageIndex && Time.unscaledTime - lastTickTime > 0.05f)
            {
                Singleton<AudioManager>.Instance.PlaySound(SoundGlobals.SoundType.UI_TICK, 1.0f);
                lastTickTime = Time.unscaledTime;
                lastIndex = myPageIndex;
            }

            float i = 0.0f;
            foreach (Preview p in myPreviewImages)
            {
                // Scale falls by 0.15 per step of index distance and never drops below 1. Example:
                // the chosen preview gets 1.6, its neighbours 1.45, and previews four or more away
                // stay at 1. With -99, every preview stays at 1 and none is lifted.
                float offset = Mathf.Abs(i - myPageIndex);

                float scale = 1.0f + (effectDist - offset) * effectScale;
                float s = Mathf.Max(scale, 1.0f);

                p.obj.GetComponent<RectTransform>().localScale = new Vector2(s, s);
                p.obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(p.x, p.y);

                if (i == myPageIndex)
                {
                    p.obj.GetComponent<RectTransform>().anchoredPosition = new Vector3(p.x, p.y + 70.0f);
                }

                i++;
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
