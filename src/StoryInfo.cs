/// <summary>
/// Plain record of one map point's story position, heart cost and unlock rule.
/// </summary>
public class StoryInfo {
    public SaveDataConstNumber.CharacterName character;
    public int chapter;
    public int story;
    public int order;
    public int heart;
    public StoryMapMgr.Conditions conditions;
    public int percent;
}
