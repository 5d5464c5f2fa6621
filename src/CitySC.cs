using UnityEngine;

/// <summary>
/// City scene: the train comes in while the background strips scroll. The far and near background
/// layers follow the camera by different amounts, so they drift behind the train as the camera pans.
/// </summary>
public class CitySC : BaseScene
{
    public const string SceneName = "City";

    GameObject city;
    public Transform trainLayer;
    Transform farLayer;
    Transform nearLayer;
    SpriteReelAmination farReel;
    SpriteReelAmination nearReel;
    TrainComeInMovice movie;

    public CitySC()
    {
        // Built once per scene object and kept hidden; EnterScene and ExitScene only toggle it.
        city = Object.Instantiate(Resources.Load<GameObject>("Prefab/City"));
        trainLayer = city.transform.Find("trainLayer");
        farLayer = city.transform.Find("farLayer");
        nearLayer = city.transform.Find("nearLayer");

        // 远景云彩慢、有间隔；近景街景快、首尾相接，都向左滚动
        farReel = NewReel(farLayer, -0.3f, 2f);
        nearReel = NewReel(nearLayer, -0.8f, 0f);

        movie = new TrainComeInMovice(this);

        city.SetActive(false);
    }

    //滚动条的图按所在层命名，铺设前先给上
    SpriteReelAmination NewReel(Transform layer, float speed, float gap)
    {
        Transform strip = layer.Find("strip");
        strip.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/City/" + layer.name);
        return new SpriteReelAmination(strip, speed, gap);
    }

    public override void EnterScene()
    {
        city.SetActive(true);
        movie.TrainComeIn();
        farReel.Play();
        nearReel.Play();
    }

    public override void ExitScene()
    {
        city.SetActive(false);
        farReel.Stop();
        nearReel.Stop();
    }

    //背景层跟随相机：远景跟得多、近景跟得少
    public void AlignmentBgLayer(Vector3 cameraPos)
    {
        farLayer.localPosition = new Vector3(cameraPos.x * 0.8f, cameraPos.y * 0.8f, 0);
        nearLayer.localPosition = new Vector3(cameraPos.x * 0.5f, cameraPos.y * 0.5f, 0);
    }
}
