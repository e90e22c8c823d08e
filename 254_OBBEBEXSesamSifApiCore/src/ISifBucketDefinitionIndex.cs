namespace OBBEBEX.Sesam.SifApi.Core {
    /// <summary>
    /// Index range only, used as the key when looking up bucket definitions.
    /// </summary>
    public interface ISifBucketDefinitionIndex {
        ISifIndex FirstIndexInBucket { get; }
        ISifIndex LastIndexInBucket { get; }
    }
}
