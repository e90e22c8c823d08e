namespace GALDALOR.NMCP.Common.Core
{
    public static class ContainerFacadeExtensions
    {
        /// <summary>
        /// Creates the object with one constructor argument.
        /// </summary>
        public static TInterface GetObject<TInterface>(this IContainerFacade container, object parameter) where TInterface : class
        {
            return container.GetObject<TInterface>(new[] { parameter });
        }
    }
}
