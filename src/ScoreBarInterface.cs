using UnityEngine;

/// <summary>
/// The score display a playing scene talks to.
/// </summary>
public interface ScoreBarInterface
{
    void initValue(int score);

    /// <summary>
    /// scoreFrom is where the points were scored.
    /// </summary>
    void addScore(int add, Vector2 scoreFrom);
}
