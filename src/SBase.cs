//场景基类
public class SBase
{
    public SBase()
    {
        Init();
    }
    public SBase(object o)
    {
        build(o);
        Init();
    }
    public virtual void build(object o) { }
    public virtual void Init()
    {
        OVal.scene = this;
    }
    public virtual void update() { }
    public virtual void dispose() { }
}
