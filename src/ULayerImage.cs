using UnityEngine;
using UnityEngine.UI;

//图片层：淡入淡出、移动、缩放、帧动画、旋转，各有目标值与剩余帧数
public class ULayerImage
{
    public GameObject gameObject;
    public RawImage image;
    public bool isFade, isMove, isZoom, isDynamic, isRotation;
    public float fadeTo, zoomTo, rotateTo;
    public Vector2 moveTo;
    public int fadeFrames, moveFrames, zoomFrames, rotateFrames;
    public Texture2D[] animImages;
    public int animDelay, animIndex, animWait;

    public ULayerImage(GameObject parent, Texture2D tex)
    {
        gameObject = new GameObject("ULayerImage");
        gameObject.transform.SetParent(parent.transform, false);
        image = gameObject.AddComponent<RawImage>();
        image.texture = tex;
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width, tex.height);
    }
    //当前值向目标走一帧
    static float Step(float cur, float to, int left)
    {
        return cur + (to - cur) / left;
    }
    public void UpdateFade()
    {
        Color c = image.color;
        image.color = new Color(c.r, c.g, c.b, Step(c.a, fadeTo, fadeFrames));
        isFade = --fadeFrames > 0;
    }
    public void UpdateMove()
    {
        RectTransform r = gameObject.GetComponent<RectTransform>();
        r.anchoredPosition = new Vector2(Step(r.anchoredPosition.x, moveTo.x, moveFrames), Step(r.anchoredPosition.y, moveTo.y, moveFrames));
        isMove = --moveFrames > 0;
    }
    public void UpdateZoom()
    {
        float s = Step(gameObject.transform.localScale.x, zoomTo, zoomFrames);
        gameObject.transform.localScale = new Vector3(s, s, 1);
        isZoom = --zoomFrames > 0;
    }
    //每 animDelay 帧换下一张，放完最后一张停
    public void UpdateAnimalis()
    {
        if (--animWait > 0)
        {
            return;
        }
        animWait = animDelay;
        image.texture = animImages[animIndex++];
        isDynamic = animIndex < animImages.Length;
    }
    public void UpdateRotate()
    {
        Vector3 e = gameObject.transform.localEulerAngles;
        //读回的角度在 0..360，负的目标角要把当前角换回负值
        float z = e.z >= rotateTo + 360 ? e.z - 360 : e.z;
        gameObject.transform.localEulerAngles = new Vector3(e.x, e.y, Step(z, rotateTo, rotateFrames));
        isRotation = --rotateFrames > 0;
    }
}
