/// <summary>
/// Names the two sound effect channels, Game and Rocket.
/// </summary>
public enum SoundEffectChannels
{
    Game,
    Rocket
}
