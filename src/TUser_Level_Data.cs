/// <summary>
/// Holds the player's saved star count, status and record time for one level.
/// </summary>
public class TUser_Level_Data
{
    public int Level;
    public int Star;
    public int Status;
    public float Record_Time;
}
