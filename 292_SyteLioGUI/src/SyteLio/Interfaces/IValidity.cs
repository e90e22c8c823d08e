namespace SyteLio.Interfaces {
    interface IValidity {
        bool IsValid { get; }
    }
}
