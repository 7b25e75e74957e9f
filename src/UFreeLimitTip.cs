using UnityEngine;

//购买提示框
public class UFreeLimitTip
{
    GameObject go;
    string title, info;

    public UFreeLimitTip(GameObject parent, string info, string title)
    {
        go = new GameObject("FreeLimitTip");
        go.transform.SetParent((parent == null ? UCanvas.UIRoot : parent).transform, false);
        this.info = info;
        SetTitle(title);
    }
    public void SetActive(bool active)
    {
        go.SetActive(active);
    }
    public void SetTitle(string s)
    {
        title = s;
        Debug.Log("FreeLimitTip: " + title + " " + info);
    }
    public void SetInfo(string s)
    {
        info = s;
        Debug.Log("FreeLimitTip: " + title + " " + info);
    }
    public void Dispose()
    {
        Object.Destroy(go);
    }
}
