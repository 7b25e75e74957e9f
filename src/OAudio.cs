using System.IO;
using NVorbis;
using UnityEngine;

//背景音乐、背景音效、语音
public static class OAudio
{
    static AudioSource bgm, bgs, voice;
    static int fadeFrames, fadeLeft;
    static float fadeFrom;

    public static void InitAudioSource()
    {
        GameObject go = new GameObject("OAudio");
        bgm = go.AddComponent<AudioSource>();
        bgm.loop = true;
        bgs = go.AddComponent<AudioSource>();
        bgs.loop = true;
        voice = go.AddComponent<AudioSource>();
    }
    public static void StartBGM(string name, int volume)
    {
        byte[] bytes = OBitmap.LoadBytes("Audio/BGM/" + name);
        fadeLeft = 0;
        bgm.Stop();
        if (bytes == null)
        {
            return;
        }
        //ogg 解码成采样再放进 clip
        VorbisReader ogg = new VorbisReader(new MemoryStream(bytes));
        float[] data = new float[ogg.TotalSamples * ogg.Channels];
        ogg.ReadSamples(data, 0, data.Length);
        bgm.clip = AudioClip.Create(name, (int)ogg.TotalSamples, ogg.Channels, ogg.SampleRate, false);
        bgm.clip.SetData(data, 0);
        bgm.volume = volume / 100f;
        bgm.Play();
    }
    //seconds 秒内降到无声
    public static void BgmFade(float seconds)
    {
        fadeFrames = fadeLeft = (int)(seconds * OVal.FPS);
        fadeFrom = bgm.volume;
    }
    public static void Update()
    {
        if (fadeLeft > 0)
        {
            fadeLeft--;
            bgm.volume = fadeFrom * fadeLeft / fadeFrames;
            if (fadeLeft == 0)
            {
                bgm.Stop();
            }
        }
    }
    public static void StopBGM()
    {
        fadeLeft = 0;
        bgm.Stop();
    }
    public static void StopBGS()
    {
        bgs.Stop();
    }
    public static void StopVoice()
    {
        voice.Stop();
    }
    public static void AudioStop()
    {
        StopBGM();
        StopBGS();
        StopVoice();
    }
}
