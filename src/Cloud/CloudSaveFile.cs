namespace Assets.A.Module.Cloud
{
    //云存档文件的一行：{"i":{存档信息}}
    public class CloudSaveFile
    {
        public string GetFrameInfo(FrameInfo f, int i)
        {
            return new OperationFrame().ParaseFrameInfo(f, i);
        }
    }
}
