/*
 * Runs the nitro button: a touch or Left Shift starts nitro when the car has it and fuel remains,
 * and Update burns fuel while it is in use and updates the fill bar. Start reads CarSettings to
 * disable the button for cars without nitro and fills the tank to 10. Starting and stopping switch
 * NitroInput, the button sprite and the nitro sound together.
 */
using UnityEngine;


public class nitroTouch : MonoBehaviour
{

    public TBFingerDown tb_down;
    public TBFingerUp tb_up;

    private const float nitroSpeed = 2.0f;
    public UISprite ssprite;
    public string OnName;
    public string disabledName;
    public UISprite Bar;

    private bool usage = false;
    private string OffName;

    CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat nitro;


    private bool isDisabled = true;
    private CarControl control;
    private CarSound sound;
    public void OnEnable()
    {
        if (tb_down != null)
        {
            tb_down.OnFingerDown += OnFingerDown;
        }
        if (tb_up != null)
        {
            tb_up.OnFingerUp += OnFingerUp;
        }
        // The sprite set in the editor is remembered as the off sprite on each enable.
        OffName = ssprite.spriteName;
    }

    void Start()
    {
        control = LocalPlayer.instance.motor.control;
        sound = control.GetComponent<CarSound>();
        isDisabled = !control.GetComponent<CarSettings>().hasNitro;
        if (isDisabled)
        {
            ssprite.spriteName = disabledName;
            Bar.enabled = false;
        }
        // A tank of 10 burned at nitroSpeed 2 per second lasts 5 seconds; the bar shows nitro/10.
        nitro = 10f;
    }

    public void OnDisable()
    {
        if (tb_down != null)
        {
            tb_down.OnFingerDown -= OnFingerDown;
        }

        if (tb_up != null)
        {
            tb_up.OnFingerUp -= OnFingerUp;
        }
    }

    void Update()
    {
        // Left Shift presses and releases the button, so a held touch is left as it is.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            OnFingerDown(null);
        }
        else if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            OnFingerUp(null);
        }

        if (usage)
        {
            // An empty tank stops nitro as if the finger were lifted, and the value is clamped to
            // 0 so later checks see an empty tank.
            if (nitro <= 0)
            {
                LocalPlayer.instance.userInput.NitroInput = false;
                ssprite.spriteName = OffName;
                usage = false;
                nitro = 0;
                sound.EndNitro();
            }
            else
            {
				nitro -= Time.deltaTime* nitroSpeed;
                Bar.fillAmount = nitro / 10;

            }
        }

    }

    private void OnFingerDown(TBFingerDown down)
    {
        // nitro is set to 10 only in Start, so once it is empty further presses are ignored.
        if (isDisabled || nitro <= 0)
            return;

        usage = true;
        sound.StartNitro();
        LocalPlayer.instance.userInput.NitroInput = true;
        ssprite.spriteName = OnName;
    }

    private void OnFingerUp(TBFingerUp up)
    {
        if (isDisabled)
            return;


      // The sound ends only if nitro was running, so a release after the tank ran out does not end
      // it a second time.
      if(usage)
        sound.EndNitro();
        usage = false;
        LocalPlayer.instance.userInput.NitroInput = false;
        ssprite.spriteName = OffName;
    }

}
