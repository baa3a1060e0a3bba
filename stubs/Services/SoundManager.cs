// Stand-in for the audio device: nothing is played; it remembers whether the music plays, and
// prints the pause and resume of a weapon sound.
using System;

public class SoundManager
{
    public static SoundManager Instance = new SoundManager();

    bool isPlayBGM;

    public void InitializeBGM()
    {
        isPlayBGM = false;
    }

    public void PlayBGM(BGMSound sound)
    {
        isPlayBGM = true;
    }

    public void StopBGM()
    {
        isPlayBGM = false;
    }

    public bool IsPlayBGM()
    {
        return isPlayBGM;
    }

    public void PlaySFX(string soundName)
    {
    }

    public void WeaponPauseSFX(string soundName)
    {
        Console.WriteLine("Sound paused: " + soundName);
    }

    public void WeaponResumeSFX(string soundName)
    {
        Console.WriteLine("Sound resumed: " + soundName);
    }
}
