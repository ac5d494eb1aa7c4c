using UnityEngine;

/// <summary>
/// A locked pack is bought for its price; a pack with a password is shown once it is entered.
/// </summary>
public class PuzzlePack : ScriptableObject
{
    public string title;
    public bool locked;
    public int price;
    public string password;
    public Puzzle[] puzzles;
}
