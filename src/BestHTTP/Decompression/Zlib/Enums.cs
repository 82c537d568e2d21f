namespace BestHTTP.Decompression.Zlib
{
    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }

    /// <summary>
    /// Distinct values keep these flavors apart from other zlib constants.
    /// </summary>
    enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 };

    /// <summary>
    /// Return states of one deflate step that steer the compressor loop.
    /// </summary>
    enum BlockState
    {
        NeedMore,			// block not completed, need more input or more output
        BlockDone,		    // block flush performed
        FinishStarted,	    // finish started, need only more output at next deflate
        FinishDone		    // finish done, accept no more input or output
    };


    /// <summary>
    /// Store copies without compressing; Fast and Slow trade speed for ratio.
    /// </summary>
    enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    };

    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly,
    }

    public enum CompressionMode
    {
        Compress,
        Decompress
    }

}
