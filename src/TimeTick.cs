using System.Collections;
using UnityEngine;

//每秒减一，每次之后调用 action，到 0 停
public class TimeTick : MonoBehaviour
{
    int value;
    System.Action action;

    public void SetTimeValue(int v)
    {
        value = v;
    }
    public void SetTimeAction(System.Action a)
    {
        action = a;
    }
    public int GetTimeValue()
    {
        return value;
    }
    IEnumerator Start()
    {
        while (value > 0)
        {
            yield return new WaitForSeconds(1);
            value--;
            if (action != null)
            {
                action();
            }
        }
    }
}
