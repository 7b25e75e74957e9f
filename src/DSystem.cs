public class DSystem
{
    public int StartStoryId;
    public DTitle Title;
    public DButton[] Buttons;

    public DSystem(OReadData read)
    {
        StartStoryId = read.ReadInt();
        Title = new DTitle(read);
        Buttons = new DButton[read.ReadInt()];
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i] = new DButton(read);
        }
    }
}
