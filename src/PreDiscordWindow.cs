/// <summary>
/// Runs the base window update, then hides itself once MadMulletCopTM.PauseMenuNomore() returns
/// true.
/// </summary>
public class PreDiscordWindow : BaseWindowUI
{
    public override void Update()
    {
        base.Update();
        if (MadMulletCopTM.PauseMenuNomore())
        {
            base.gameObject.SetActive(value: false);
        }
    }
}
