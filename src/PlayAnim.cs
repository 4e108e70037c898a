/// <summary>
/// Animation state shared with the result screen; NewResult resets a when the chest opens.
/// </summary>
public class PlayAnim
{
    public static int a;
}
