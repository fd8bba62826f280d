/// <summary>
/// 混合阴影渲染模式
/// </summary>
public enum ShadowVolumeBackend
{
    /// <summary>
    /// D3D风格,通过模板缓存的顺序渲染实现混合，两通道混合
    /// </summary>
    StencilBuffer,
    /// <summary>
    /// D3D风格,通过模板缓存的单通道混合实现渲染，不支持Two Side光照
    /// </summary>
    StencilBufferNoTwoSided,
    /// <summary>
    /// Ogre风格,通过一次alpha混合实现阴影渲染
    /// </summary>
    AlphaChannel,
    /// <summary>
    /// Ogre风格,通过一次alpha混合实现阴影渲染 ，不支持硬件混合（一般为移动设备）
    /// </summary>
    AlphaChannelNoBlendOp
};
