/*
 * Defines the default mode behaviour that concrete game modes override: no player is ever a
 * leader, neither game-over check ever ends the game, init does nothing, and getModeName returns
 * the modeName field.
 */
using UnityEngine;

public class BaseGameMode : MonoBehaviour
{
    public AudioClip audioClip;
    public string modeName;

    public virtual string getModeName()
    {
        return modeName;
    }

    public virtual bool isLeader(int playerIndex)
    {
        return false;
    }

    public virtual void init(int gameLength, int gameMode)
    {

    }

    public virtual bool checkForGameOver(int kills, int score, int deaths)
    {
        return false;
    }

    public virtual bool checkForGameOver(int playersEliminated)
    {
        return false;
    }
}
