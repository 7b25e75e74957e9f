//系统参数：花与二周目变量
public class DGameSystem
{
    public DFlower flower = new DFlower();
    public DVarsEx varsEx = new DVarsEx();
}
