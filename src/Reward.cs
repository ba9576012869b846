/// <summary>
/// What a milestone grants. A zero amount, or a blueprint with blueprintAmount 0, means that kind
/// of reward is not given.
/// </summary>
[System.Serializable]
public class Reward
{
    public RoomBlueprint blueprint = new RoomBlueprint();
    public int blueprintTicket;
    public int staffTicket;
    public int money;
    public int gem;
}
