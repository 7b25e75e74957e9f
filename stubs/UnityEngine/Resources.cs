// Unity 引擎的替身（stand-in），不是 Unity：Resources 文件夹、图片与音频对象（不发声）。
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Resources
    {
        // 预制体是文本文件 <path>.prefab，每行一个组件类型名；图片是 <path>.png|jpg
        public static Object Load(string path)
        {
            string file = Path.Combine(Player.resourcesFolder, path);
            if (File.Exists(file + ".prefab"))
            {
                GameObject g = new GameObject(Path.GetFileName(path), false);
                foreach (string line in File.ReadAllLines(file + ".prefab"))
                {
                    if (line.Trim().Length == 0) continue;
                    foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type t = a.GetType(line.Trim());
                        if (t != null) { g.prefabTypes.Add(t); break; }
                    }
                }
                return g;
            }
            foreach (string ext in new[] { ".png", ".jpg" })
            {
                if (!File.Exists(file + ext)) continue;
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(File.ReadAllBytes(file + ext));
                tex.name = Path.GetFileName(path);
                return tex;
            }
            return null;
        }

        public static void UnloadUnusedAssets() { }
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = img.Width;
            height = img.Height;
            pixels = img.Data;
            return true;
        }

        // y 从下往上数，和 Unity 一样
        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            int i = ((height - 1 - y) * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }

        // 没有渲染器：读不到屏幕，图保持空白
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            MemoryStream ms = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
    }

    public class AudioClip : Object
    {
        public int samples, channels, frequency;
        float[] data = new float[0];

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(data, 0, this.data, offsetSamples * channels, data.Length);
            return true;
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(this.data, offsetSamples * channels, data, 0, data.Length);
            return true;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, isPlaying;
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
}
