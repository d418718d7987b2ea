// Stand-in for the online score table (leaderboard): it keeps the best score it was sent and prints it.
using UnityEngine;

public class Table : MonoBehaviour
{
    public int best;

    public void saveScore(int score)
    {
        if (score > best) best = score;
        Engine.Print("score table: best " + best);
    }
}
