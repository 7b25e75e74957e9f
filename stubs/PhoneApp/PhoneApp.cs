// 手机 App 的替身（stand-in）：装上 Android Activity，并把 DllImport("__Internal") 接到 libphoneapp.so，由这里回答 iOS 调用
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static unsafe class PhoneApp
{
    static IntPtr lib;

    public static void Install(Assembly gameAssembly)
    {
        AndroidJavaObject.Register("com.unity3d.player.UnityPlayer", "currentActivity", new Activity());
        if (lib != IntPtr.Zero)
            return; // 解析器每个程序集只能设一次
        lib = NativeLibrary.Load(Path.Combine(Path.GetDirectoryName(typeof(PhoneApp).Assembly.Location), "libphoneapp.so"));
        ((delegate* unmanaged<delegate* unmanaged<IntPtr, IntPtr, void>, void>)NativeLibrary.GetExport(lib, "set_handler"))(&Handle);
        NativeLibrary.SetDllImportResolver(gameAssembly, (name, asm, path) => name == "__Internal" ? lib : IntPtr.Zero);
    }

    [UnmanagedCallersOnly]
    static void Handle(IntPtr name, IntPtr arg)
    {
        string n = Marshal.PtrToStringUTF8(name), s = Marshal.PtrToStringUTF8(arg);
        if (n == "U3DToiOSMD5String")
            Player.UnitySendMessage("OMain", "md5Success", Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s))));
        else if (n == "iOSAlertEndMes")
            Player.UnitySendMessage("OMain", "EndGame", ""); // 退出提示：直接答“是”
        else
            Debug.Log("[iOS] " + n + " " + s);
    }
}
