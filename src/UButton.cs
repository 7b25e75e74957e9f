using UnityEngine;
using UnityEngine.UI;

public class UButton
{
    public GameObject gameObject;
    public Button btn;
    Texture2D[] images;

    public UButton(GameObject parent)
    {
        gameObject = new GameObject("UButton");
        gameObject.transform.SetParent(parent.transform, false);
        gameObject.AddComponent<RawImage>();
        btn = gameObject.AddComponent<Button>();
    }
    RectTransform rect
    {
        get { return gameObject.GetComponent<RectTransform>(); }
    }
    //游戏坐标，左上角
    public void SetBtnLocation(float x, float y)
    {
        rect.anchoredPosition = new Vector2(x, -y);
    }
    public void SetBtnBG(Texture2D[] images)
    {
        this.images = images;
        gameObject.GetComponent<RawImage>().texture = images[0];
        rect.sizeDelta = new Vector2(images[0].width, images[0].height);
    }
    public void DestroyBtn()
    {
        Object.Destroy(gameObject);
    }
    public bool isInRange()
    {
        float x = OInput.TouchX - rect.anchoredPosition.x, y = OInput.TouchY + rect.anchoredPosition.y;
        return x >= 0 && y >= 0 && x < rect.sizeDelta.x && y < rect.sizeDelta.y;
    }
    //点在不透明的像素上才算
    public bool IsClickEffective()
    {
        if (!isInRange())
        {
            return false;
        }
        int x = (int)(OInput.TouchX - rect.anchoredPosition.x), y = (int)(OInput.TouchY + rect.anchoredPosition.y);
        return images[0].GetPixel(x, images[0].height - 1 - y).a > 0;
    }
}
