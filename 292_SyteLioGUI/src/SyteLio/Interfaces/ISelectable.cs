namespace SyteLio.Interfaces
{
    public interface ISelectable
    {
        bool Selected { get; set; }
    }
}
