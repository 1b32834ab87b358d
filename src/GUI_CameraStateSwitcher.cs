/*
 * Zooms the garage camera in and out by tweening orbit distance, field of view and near clip
 * plane. It is triggered by pinch gestures, the F and G keys or Toggle. Zooming in hides the GUI
 * elements and remembers which ones were shown; zooming out shows only those again. The screenshot
 * button and logo flip their visibility on each switch.
 */
using System.Collections.Generic;
using UnityEngine;

using Holoville.HOTween;

public class GUI_CameraStateSwitcher : MonoBehaviour
{
    [HideInInspector]
    public enum camState
    {
        OUT = 0,
		IN,
    }
	
	public Showable[] GuiElements;
	public float timeToSwitch = 1.3f;
	public float pinchGestureDistance = 20f;
	public float zoomInFov = 25f;
	public float zoomInDistance = 15f;
	public float zoomOutFov = 24f;
	public float zoomOutDistance = 23f;
	
	[HideInInspector]
	public camState state;

	[HideInInspector]
	public Tweener pinchTweener;
	[HideInInspector]
	public Tweener zoomTweener;
	[HideInInspector]
	public Tweener znearTweener;
	[HideInInspector]
	public Tweener[] topElementsTweener;
	[HideInInspector]
	public Tweener[] bottomElementsTweener;
	[HideInInspector]
	public Tweener[] leftElementsTweener;
	[HideInInspector]
	public Tweener[] rightElementsTweener;
	[HideInInspector]
	public Camera cam;

    /// <summary>
    /// One visibility flag per GuiElements entry, in the same order. It is filled in Start and
    /// refreshed on each zoom in.
    /// </summary>
    private List<bool> showableStates;

	/// <summary>
	/// Guards against zooming twice in one direction, which would overwrite the saved visibility
	/// flags with hidden states.
	/// </summary>
	private bool zoomedIn = false;

    public Showable screenShotButton;
    public Showable LogoTexture;

	private Vector2 pinchBegin_1;
	private Vector2 pinchBegin_2;

	void Update()
	{
		// Keyboard shortcuts: F zooms in and G zooms out.
		if(Input.GetKeyDown(KeyCode.F))
		{
			this.PinchUp();
		}
		if(Input.GetKeyDown(KeyCode.G))
		{
			this.PinchDown();
		}
	}

	void Start()
	{
		this.state = camState.OUT;
        this.showableStates = new List<bool>();
        foreach (var showable in this.GuiElements)
        {
            this.showableStates.Add(showable.showed);
        }

		this.cam = Camera.main;

		// A 4:3 screen (1.33) keeps zoomInFov, and 16:10 (1.6) lowers it by 2. A 16:9 screen
		// (1.78), or any aspect at or below 1.3, lowers it by 6.
		float aspect = (float) Screen.width/(float) Screen.height;
		
		if (aspect > 1.3f && aspect < 1.45f)
        {
			//Do nothing
		}
        else if (aspect >= 1.45f && aspect < 1.7f)
        {
			zoomInFov -= 2;
		}
        else
        {
			zoomInFov -= 6;
		}
	}

    void OnEnable()
    {
        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;
    }

    void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        this.pinchBegin_1 = fingerPos1;
        this.pinchBegin_2 = fingerPos2;
    }

    /// <summary>
    /// Fingers that end farther apart than they began zoom in; an equal or smaller distance zooms
    /// out.
    /// </summary>
    void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
		float distBegin = Vector2.Distance(this.pinchBegin_1, this.pinchBegin_2);
		float distEnd = Vector2.Distance(fingerPos1, fingerPos2);

        if (distBegin < distEnd)
        {
            this.PinchUp();
        }
        else
        {
            this.PinchDown();
        }
    }

    void OnDisable()
    {
        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;
    }
    
    public void Toggle()
    {
        if (this.state == camState.IN)
        {
            this.PinchDown();
        }
        else
        {
            this.PinchUp();
        }
    }
	
	/// <summary>
	/// The logo follows the button's visibility, not its own; nothing happens when no screenshot
	/// button is set.
	/// </summary>
	void careTakeScreenshotButton()
	{
        if(screenShotButton != null)
		{
            if (screenShotButton.showed)
            {
                this.screenShotButton.Hide();
                this.LogoTexture.Hide();
            }
            else
            {
                this.screenShotButton.Show();
				this.LogoTexture.Show();
            }
        }
    }
	
	void PinchUp()
	{
		if(this.zoomedIn)
			return;
		
		this.state = camState.IN;

		cameraOrbitGarage cameraOrbit = cam.GetComponent<cameraOrbitGarage>();

		// The three tweens start together and each lasts timeToSwitch seconds. Here the near clip
		// plane goes to 1; zooming out sets it back to 8.
		this.pinchTweener = HOTween.To(cameraOrbit, this.timeToSwitch, new TweenParms().Prop("distance", this.zoomInDistance));
		this.zoomTweener = HOTween.To(cam.camera, this.timeToSwitch, new TweenParms().Prop("fieldOfView", this.zoomInFov));
		this.znearTweener = HOTween.To(cam.camera, this.timeToSwitch, new TweenParms().Prop("nearClipPlane", 1));

        int index = 0;
        foreach (Showable showable in GuiElements)
        {
            // Records each element's current visibility before hiding it, so PinchDown can restore
            // exactly that set.
            this.showableStates[index++] = showable.showed;
            showable.Hide();
        }
		
		this.zoomedIn = true;
		
		this.careTakeScreenshotButton();
	}
	
	void PinchDown()
	{
		if(!this.zoomedIn)
			return;
	
		this.state = camState.OUT;

		cameraOrbitGarage cameraOrbit = cam.GetComponent<cameraOrbitGarage>();

		this.pinchTweener = HOTween.To(cameraOrbit, this.timeToSwitch, new TweenParms().Prop("distance", this.zoomOutDistance));
		this.zoomTweener = HOTween.To(cam.camera, this.timeToSwitch, new TweenParms().Prop("fieldOfView", this.zoomOutFov));
		this.znearTweener = HOTween.To(cam.camera, this.timeToSwitch, new TweenParms().Prop("nearClipPlane", 8));


        int index = 0;
        foreach (Showable showable in GuiElements)
        {
            // Elements that were hidden before the zoom in stay hidden.
            if (this.showableStates[index++])
            {
                showable.Show();
            }
        }

		this.zoomedIn = false;
		
		this.careTakeScreenshotButton();
	}
}
