namespace GALDALOR.Sesam.Commons.IO.SifLib.IO
{
    /// <summary>
    /// Base of the read and write streams of one SifFile; closing a stream gives its right back to
    /// the factory.
    /// </summary>
    internal abstract class SifFileStream : IFemStream
    {
        protected SifFileStream(SifFile file)
        {
            File = file;
        }

        public SifFile File { get; private set; }

        public abstract bool IsGranted { get; }

        public virtual void Close()
        {
            SifStreamFactory.GetInstance().Release(this);
        }

        protected void CheckPermission()
        {
            if (!IsGranted)
            {
                throw new PermissionNotGrantedException("Stream of " + File.Path + " has no permission.");
            }
        }
    }
}
