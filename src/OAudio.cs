using System.IO;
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
        byte[] bytes = ReadRes("Audio/BGM/" + name);
        fadeLeft = 0;
        bgm.Stop();
        bgm.clip = AudioClip.Create(name, bytes.Length, 1, 44100, false);
        bgm.volume = volume / 100f;
        bgm.Play();
    }
    //seconds 秒内降到无声
    public static void BgmFade(float seconds)
    {
        fadeFrames = fadeLeft = (int)(seconds * 60);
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
    //从 Resources.oge（文件或内存）或更新目录的散文件读出资源
    static byte[] ReadRes(string name)
    {
        int[] idx = (int[])OVal.hashResources[name.ToLower()];
        byte[] b = new byte[idx[1]];
        if (idx[2] >= 0)
        {
            b = File.ReadAllBytes(OVal.data.updateFiles[idx[2]]);
        }
        else if (OVal.ResBytes != null)
        {
            System.Array.Copy(OVal.ResBytes, idx[0], b, 0, idx[1]);
        }
        else
        {
            OVal.fileResources.Seek(idx[0], SeekOrigin.Begin);
            OVal.fileResources.Read(b, 0, idx[1]);
        }
        return b;
    }
}
