/*
 * Runs the street scene and animates its day/night look. The constructor builds the street prefab
 * once, hidden. EnterScene shows it with the current SceneVO's sprite and UI, snaps the visuals to
 * the present period, and listens for game-time changes. When the period changes, a starter method
 * goes into the multicast `fun` and the GameRunner is started. The starter removes itself and adds
 * star, mask and moon steps, each of which removes itself once finished. When `fun` is empty, the
 * runner stops. ExitScene unhooks the listener, clears `fun` and stops the runner.
 */
using UnityEngine;

public class StreetSC : BaseScene
{
    public const string SceneName = "Street";

    GameObject street;
    SpriteRenderer assets;
    Transform moonLayer;
    SpriteRenderer starLayer;
    SpriteRenderer nightMask;

    /// <summary>
    /// Loads and finds everything once; the street stays inactive until EnterScene.
    /// </summary>
    public StreetSC()
    {
        street = Object.Instantiate(Resources.Load<GameObject>("Prefab/Street"));

        assets = street.transform.Find("assets").GetComponent<SpriteRenderer>();
        moonLayer = street.transform.Find("moonLayer");
        nightMask = street.transform.Find("nightMask").GetComponentInChildren<SpriteRenderer>();
        starLayer = street.transform.Find("starLayer").GetComponentInChildren<SpriteRenderer>();

        // The runner calls OnDayTypeRunnerHandle; it is started on each period change and stopped
        // when no steps remain.
        dayTypeRunner = new GameRunner(OnDayTypeRunnerHandle, 0, 0);

        street.SetActive(false);
    }

    /// <summary>
    /// The period currently applied. It is compared with the new one so an unchanged period starts
    /// no transition.
    /// </summary>
    DayTimeType dtType;

    public override void EnterScene()
    {
        SceneVO vo = BaseSingle<SceneController>.GetInstance().currSceneVO;

        street.SetActive(true);
        assets.sprite = Resources.Load<Sprite>("Image/Building/" + vo.assets);

        BaseSingle<UIManager>.GetInstance().ShowUI("StreetUI");

        StreetUI.ShowStreetUI(vo);

        CameraUtility.AdjustCameraPosition(Vector3.zero, Camera.main, Vector3.zero);
        Camera.main.orthographicSize = 6.4f;

        // Applies the current period immediately, without animation.
        SetDayTimeType();

        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);


        if (vo.id == 101)
        {
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(9);
        }

        if (vo.id == 3)
        {
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(10);
        }

        if (vo.id == 10)
        {
            BaseSingle<NoviceManager>.GetInstance().ShowNoviceConv(14);
        }

        BlackUI.SetDefaultColor(Color.black);
        BlackUI.FadeOut(0.25f);
        // On the first fade-complete event the handler removes every listener on that event, not
        // just itself, and then hides BlackUI.
        BlackUI.OnFadeComplete.AddListener(delegate (EventData e)
        {
            BlackUI.OnFadeComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    public override void ExitScene()
    {
        street.SetActive(false);

        BaseSingle<UIManager>.GetInstance().HideUI("StreetUI");

        BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);

        // Drops any unfinished transition; the next EnterScene snaps the state afresh through
        // SetDayTimeType.
        fun = null;
        dayTypeRunner.Stop();
    }

    /// <summary>
    /// Multicast step list. The starter adds several steps, and they run in the order they were
    /// added on each tick.
    /// </summary>
    event System.Action fun;

    void OnGameTimeChangeHandle(EventData e)
    {
        DayTimeType newType = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);

        if (newType != dtType)
        {
            dtType = newType;

            // Plain assignment discards the steps of any transition still running. The new one
            // starts from the current mask colour, so nothing jumps.
            if (dtType == DayTimeType.night)
                fun = ToNight;
            else if (dtType == DayTimeType.dawn)
                fun = ToDawn;
            else if (dtType == DayTimeType.dayTime)
                fun = ToDayTime;
            else if (dtType == DayTimeType.dusk)
                fun = ToDusk;

            dayTypeRunner.Start();
        }
    }

    GameRunner dayTypeRunner;

    /// <summary>
    /// The runner stops on the first tick after the last step has removed itself.
    /// </summary>
    public void OnDayTypeRunnerHandle(float t)
    {
        if (fun != null)
            fun();
        else
            dayTypeRunner.Stop();
    }

    float startTime;
    Color maskPreColor, maskTarColor;

    void ToDawn()
    {
        // Removes itself so the starter runs only once; the steps it adds begin on the next tick.
        fun -= ToDawn;
        startTime = Time.time;

        if (!starLayer.gameObject.activeSelf)
        {
            // A hidden star layer is made fully transparent before activation, so ShowStar fades
            // it in from zero.
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(true);
        }
        fun += ShowStar;


        if (!nightMask.gameObject.activeSelf)
        {
            nightMask.gameObject.SetActive(true);
            nightMask.color = Color.clear;
        }
        // Fades from whatever colour the mask has now, which matters when a previous transition
        // was cut short.
        maskPreColor = nightMask.color;
        maskTarColor = GameConst.dawnColor;

        fun += ChangeMask;


        // Dawn hides the moon while fading the stars in.
        fun += HideMoon;
    }
    void ToDayTime()
    {
        fun -= ToDayTime;
        startTime = Time.time;

        // Stars and mask are faded out only if they are currently visible.
        if (starLayer.gameObject.activeSelf)
            fun += HideStar;

        if (nightMask.gameObject.activeSelf)
        {
            maskPreColor = nightMask.color;
            maskTarColor = Color.clear;
            fun += ChangeMask;
        }
        fun += HideMoon;
    }
    void ToDusk()
    {
        fun -= ToDusk;
        startTime = Time.time;

        if (starLayer.gameObject.activeSelf)
            fun += HideStar;

        if (!nightMask.gameObject.activeSelf)
        {
            nightMask.gameObject.SetActive(true);
            nightMask.color = Color.clear;
        }
        maskPreColor = nightMask.color;
        maskTarColor = GameConst.duskColor;

        fun += ChangeMask;

        fun += HideMoon;
    }
    void ToNight()
    {
        fun -= ToNight;
        startTime = Time.time;

        #region 修改遮罩层
        if (!starLayer.gameObject.activeSelf)
        {
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(true);
        }
        fun += ShowStar;

        if (!nightMask.gameObject.activeSelf)
        {
            nightMask.gameObject.SetActive(true);
            nightMask.color = Color.clear;
        }
        maskPreColor = nightMask.color;
        maskTarColor = GameConst.nightColor;

        fun += ChangeMask;
        #endregion


        #region 修改月亮
        moonLayer.gameObject.SetActive(true);
        // The moon starts at 180 degrees, and ShowMoon rotates it back to 0.
        moonLayer.eulerAngles = new Vector3(0, 0, 180);
        fun += ShowMoon;
        #endregion
    }

    /// <summary>
    /// Alpha rises by 0.5 per second up to 0.6, so going from 0 takes 1.2 seconds before the step
    /// removes itself.
    /// </summary>
    void ShowStar()
    {
        Color color = starLayer.color;

        if (color.a < 0.6f)
        {
            color.a += Time.deltaTime * 0.5f;
            if (color.a > 0.6f) color.a = 0.6f;
            starLayer.color = color;
        }

        if (color.a >= 0.6f)
            fun -= ShowStar;
    }

    /// <summary>
    /// Alpha falls by 0.5 per second, so 0.6 takes 1.2 seconds. The layer is then deactivated.
    /// </summary>
    void HideStar()
    {
        Color color = starLayer.color;

        if (color.a > 0)
        {
            color.a -= Time.deltaTime * 0.5f;
            if (color.a < 0) color.a = 0;
            starLayer.color = color;
        }

        if (color.a <= 0)
        {
            fun -= HideStar;
            starLayer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rotates 90 degrees per second from 180 to 0, which takes 2 seconds.
    /// </summary>
    void ShowMoon()
    {
        Vector3 v = moonLayer.eulerAngles;

        if (v.z > 0)
        {
            v.z -= Time.deltaTime * 90;
            if (v.z < 0) v.z = 0;
            moonLayer.eulerAngles = v;
        }

        if (v.z <= 0)
            fun -= ShowMoon;
    }

    /// <summary>
    /// eulerAngles reports z in the range 0 to 360, so values above 180 are shifted down by 360 to
    /// let the rotation continue below zero. From 0 the moon reaches -180 after 2 seconds, then is
    /// reset to 180 and hidden.
    /// </summary>
    void HideMoon()
    {
        Vector3 v = moonLayer.eulerAngles;

        if (v.z > 180)
            v.z -= 360;

        if (v.z > -180)
        {
            v.z -= Time.deltaTime * 90;
            if (v.z < -180) v.z = -180;
            moonLayer.eulerAngles = v;
        }

        if (v.z <= -180)
        {
            fun -= HideMoon;
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
        }
    }

    void ChangeMask()
    {
        // t is the elapsed time divided by 0.5 and is clamped by Lerp, so after 0.25 s the colour
        // is halfway and after 0.5 s it equals the target exactly.
        Color color = Color.Lerp(maskPreColor, maskTarColor, (Time.time - startTime) / 0.5f);
        nightMask.color = color;

        if (color == maskTarColor)
        {
            fun -= ChangeMask;
            // Only a fully transparent target, the daytime case, deactivates the mask.
            if (color.a == 0)
            {
                nightMask.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets moon, mask and stars directly for the period. Night shows the moon at 0 degrees, which
    /// is where ShowMoon ends. Dawn keeps the stars at 0.6, dusk hides them, and daytime hides
    /// everything.
    /// </summary>
    void SetDayTimeType()
    {
        dtType = DateTimeUtility.FormatMorningEvening(BaseSingle<GameManager>.GetInstance().GamePassTime);

        if (dtType == DayTimeType.night)
        {
            moonLayer.eulerAngles = Vector3.zero;
            moonLayer.gameObject.SetActive(true);
            nightMask.color = GameConst.nightColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dayTime)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = new Color(1, 1, 1, 0);
            nightMask.gameObject.SetActive(false);
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
        else if (dtType == DayTimeType.dawn)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.dawnColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0.6f);
            starLayer.gameObject.SetActive(true);
        }
        else if (dtType == DayTimeType.dusk)
        {
            moonLayer.eulerAngles = new Vector3(0, 0, 180);
            moonLayer.gameObject.SetActive(false);
            nightMask.color = GameConst.duskColor;
            nightMask.gameObject.SetActive(true);
            starLayer.color = new Color(1, 1, 1, 0);
            starLayer.gameObject.SetActive(false);
        }
    }
}
