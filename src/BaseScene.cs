/// <summary>
/// A scene entered and left through SceneController.
/// </summary>
public class BaseScene
{
    public virtual void EnterScene()
    {
    }

    public virtual void ExitScene()
    {
    }
}
