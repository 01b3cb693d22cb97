/*
 * Shows a row of issues that the player browses by swiping or tapping, and opens the chosen one.
 * Tapping another issue, or swiping, calls SetIssueActive, which starts one staggered SlideIssue
 * coroutine per issue passed. Tapping the current issue starts LoadIssue, which hands its page
 * list to the page and menu managers. myInputLocks counts these coroutines, and IssueSelected
 * ignores input while it is above zero. Update also fades renderers each frame, brightening the
 * current issue and dimming the rest.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class UIMainMenu : MonoBehaviour
{
	/// <summary>
	/// Carries SlideIssue's arguments as the single object that StartCoroutine by name accepts:
	/// value is the signed slide distance and delay is the stagger slot.
	/// </summary>
	public struct IssueData
	{
		public UIIssue issue;
		public float value;
		public int delay;
	}
	
	
    private const float SLIDE_SPEED = 400.0f;
	private const float SLIDE_DIST = 160.0f;

    private bool myConfigComplete;

    [SerializeField]
    private List<UIIssue> myIssueList;

    [SerializeField]
    private Camera myCamera;

    [SerializeField]
    private UIOptions myOptionsMenu;

    [SerializeField]
    private List<AudioClip> myMenuMusic;

    [SerializeField]
    private List<AudioClip> myPageSounds;

    [SerializeField]
    private AudioClip mySelectSound;

    [SerializeField]
    private AudioClip myButtonPressSound;

    private UIIssue myCurrentIssue;
	/// <summary>
	/// Each slide releases its lock when done, but LoadIssue keeps its lock, so input stays blocked
	/// once loading begins.
	/// </summary>
	private int myInputLocks;
	private Vector3 myOrigTouch;

    void Start()
    {
        Singleton<GameManager>.Instance.MainMenuLoaded();

        myInputLocks = 0;
        // Needs at least one issue, and the first one starts as current.
        myCurrentIssue = myIssueList[0];

        Singleton<AudioManager>.Instance.PlayMusic(myMenuMusic[Random.Range(0, myMenuMusic.Count)], 0.1f, 1.0f);
    }

    public void IssueSelected(UIIssue issue)
    {
        // Ignored while a slide or the load runs; a tap on the issue already current opens it; any
        // other issue is brought to the current spot.
        if (myInputLocks > 0)
        {
            return;
        }

        if (issue == myCurrentIssue)
        {
            myInputLocks++;
			StartCoroutine("LoadIssue", issue);
        }
        else
        {
			SetIssueActive(issue);
        }
    }

	public void Options()
	{
		if(myOptionsMenu == null){
			// The first call builds the options panel from Resources, and later calls show or hide
			// that same instance.
			myOptionsMenu = GameObject.Instantiate(Resources.Load<UIOptions>("UI/OptionsUI"));
            Singleton<AudioManager>.Instance.PlaySound(SoundGlobals.SoundType.BUTTON_PRESS, 1.0f, 0.1f);
		}
		else{
			myOptionsMenu.ToggleActive();
		}
	}

	private void SetIssueActive(UIIssue issue)
	{
        int original = myIssueList.IndexOf(myCurrentIssue);
        int newpos = myIssueList.IndexOf(issue);

		// Example: going from index 1 to 3 with no locks, issues 1 and 2 slide by -160 with delays
		// 0 and 1, and myInputLocks ends at 2. Going back from 3 to 1, issues 2 then 1 slide by
		// +160, so the target itself returns to the spot.
		if(original < newpos)
		{
			for(int i = original; i < newpos; ++i)
			{
                IssueData data = new IssueData();
                data.issue = myIssueList[i];
                data.value = -SLIDE_DIST;
                // Taking the delay from the lock count staggers the slides by 0.1 s each.
                data.delay = myInputLocks;

                myInputLocks++;
				StartCoroutine("SlideIssue", data);
			}
		}
		else if(original > newpos)
		{
			for(int i = original - 1; i >= newpos; --i)
			{
                IssueData data = new IssueData();
                data.issue = myIssueList[i];
                data.value = SLIDE_DIST;
                data.delay = myInputLocks;

                myInputLocks++;
				StartCoroutine("SlideIssue", data);
			}
		}

		myCurrentIssue = issue;
	}

    void Update()
    {
		if(myOptionsMenu != null && myOptionsMenu.isActiveAndEnabled){
			return;
		}

        if(Input.GetMouseButtonDown(0))
        {
            myOrigTouch = Input.mousePosition;
        }

       if (Input.GetMouseButtonUp(0))
        {
            // A release more than 40 pixels left of the press goes to the next issue, and more
            // than 40 pixels right goes to the previous one. Anything smaller counts as a tap.
            if (Input.mousePosition.x - myOrigTouch.x < -40.0f)
            {
                int idx = myIssueList.IndexOf(myCurrentIssue);
                if (idx < myIssueList.Count - 1)
                {
                    IssueSelected(myIssueList[idx + 1]);
                }
            }
            else if (Input.mousePosition.x - myOrigTouch.x > 40.0f)
            {
                int idx = myIssueList.IndexOf(myCurrentIssue);
                if (idx > 0)
                {
                    IssueSelected(myIssueList[idx - 1]);
                }
            }
            else
            {
                RaycastHit hit;
                var ray = myCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    // Issue hit by the tap is found from its parent, so colliders can sit on child
                    // objects; a collider outside any issue is no choice.
                    UIIssue issue = hit.transform.GetComponentInParent<UIIssue>();
                    if (issue != null)
                    {
                        IssueSelected(issue);
                    }
                }
            }
        }

        foreach (UIIssue issue in myIssueList)
        {
            if (issue == myCurrentIssue)
            {
                // Changing each color by itself times deltaTime makes the change scale with the
                // color. The current issue brightens until red reaches 0.8, and the others dim
                // until red falls to 0.4.
                foreach (Renderer r in issue.GetComponentsInChildren<Renderer>())
                {
                    if (r.material.color.r < 0.8f)
                        r.material.color += r.material.color * Time.deltaTime;
                }
            }
            else
            {
                foreach (Renderer r in issue.GetComponentsInChildren<Renderer>())
                {
                    if (r.material.color.r > 0.4f)
                        r.material.color -= r.material.color * Time.deltaTime;
                }
            }
        }
    }

    IEnumerator LoadIssue(UIIssue issue)
    {
        Singleton<ADBAnalytics>.Instance.TrackState(issue.name);

        issue.GetComponentInChildren<Animator>().SetBool("open", true);
        Singleton<AudioManager>.Instance.StopMusic(0.0f);
        Singleton<AudioManager>.Instance.PlaySound(mySelectSound, 1.0f);
        Singleton<AudioManager>.Instance.PlaySound(myButtonPressSound, 1.0f);

        yield return new WaitForSeconds(0.5f);

        // Moves the issue left at 500 units per second until its local x reaches -500.
        while (issue.transform.localPosition.x > -500)
        {
            issue.transform.localPosition -= new Vector3(500.0f, 0.0f, 0.0f) * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(2.5f);
		
		// The list must hold at least one page, because the first page is opened.
		List<string> pages = Singleton<ConfigFile>.Instance.GetList(issue.configValue.ToLower());
		Singleton<PageManager>.Instance.SetPageList(pages);
		Singleton<MenuManager>.Instance.SetPageList(pages);
		Singleton<GameManager>.Instance.StartPage(pages[0]);
    }

    public void ConfigComplete()
    {
        myConfigComplete = true;
    }

	IEnumerator SlideIssue(IssueData data)
	{
		// dir is the sign of value and remainingOffset is its size, so the loop counts down the
		// same way in either direction.
		float dir = data.value / Mathf.Abs(data.value);
		float remainingOffset = data.value * dir;
		float smooth = 0.0f;
		
		Singleton<AudioManager>.Instance.PlaySound(myPageSounds[Random.Range(0, myPageSounds.Count)], 1.0f);

		yield return new WaitForSeconds(data.delay * 0.1f);

		float delta = 0.0f;
		while(remainingOffset > 0.0f)
		{
			if(smooth < 1.0f)
			{
				smooth += Time.deltaTime*8.0f;
			}
			
			// The step shrinks with the distance left, down to a floor of 5 percent. Example at 60
			// fps with smooth at 1: with 160 left, 400 × (1/60) × 1.6 ≈ 10.7 units per frame; with
			// 5 left, the floor gives about 0.33.
			delta = smooth * SLIDE_SPEED * Time.deltaTime * Mathf.Max(remainingOffset*0.01f, 0.05f);
			data.issue.transform.localPosition += new Vector3(delta * dir, 0.0f, 0.0f);
			remainingOffset -= delta;
			yield return new WaitForEndOfFrame();
		}
		
		myInputLocks--;
	}
}
