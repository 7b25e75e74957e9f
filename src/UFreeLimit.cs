using UnityEngine;

//限免结束弹窗
public class UFreeLimit : MonoBehaviour
{
    public string text;

    public void SetLeftTime(int seconds)
    {
        gameObject.SetActive(true);
        text = seconds > 0 ? "限时免费 " + System.TimeSpan.FromSeconds(seconds).ToString() : "免费结束";
        Debug.Log("FreeLimit: " + text);
    }
    public void dispose()
    {
        Destroy(gameObject);
    }
}
