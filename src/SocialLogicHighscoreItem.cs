/// <summary>
/// One leaderboard entry.
/// </summary>
public class SocialLogicHighscoreItem
{
    public string name;
    public int score;

    public SocialLogicHighscoreItem(string name, int score)
    {
        this.name = name;
        this.score = score;
    }
}
