using UnityEngine;

//限免倒计时条
public class ULeftTimeTip : MonoBehaviour
{
    public string text;
    float closeTime;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
    public void SetText(string s)
    {
        text = s;
        Debug.Log("LeftTimeTip: " + s);
    }
    //显示 info，seconds 秒后隐藏
    public void SetCloseTime(string info, int seconds)
    {
        SetActive(true);
        SetText(info);
        closeTime = seconds;
    }
    void Update()
    {
        if (closeTime > 0)
        {
            closeTime -= Time.deltaTime;
            if (closeTime <= 0)
            {
                SetActive(false);
            }
        }
    }
    //倒计时条属于画布，只清空并隐藏
    public void dispose()
    {
        closeTime = 0;
        text = string.Empty;
        SetActive(false);
    }
}
