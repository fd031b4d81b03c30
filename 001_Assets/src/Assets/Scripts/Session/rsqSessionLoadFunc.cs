/*
 * Holds the parameters of one image resource load in a single object: file name, source type,
 * extension, internal-first flag, adjust callback, size and load key.
 */
using UnityEngine;

public class rsqImageResourceLoadFunc
{
    public string fileName = string.Empty;
    public int resSrcType = 0;
    public string expansion = string.Empty;
    public bool bFromFirstInternal = false;
    public rsqResource.FUNC_RESOURCE__ADJUST_IMAGE func = null;
    public int width;
    public int height;
    public object loadKey;

    /// <summary>
    /// Copies each argument unchanged into its matching public field.
    /// </summary>
    public rsqImageResourceLoadFunc(string _fileName, int _resSrcType, string _expansion, bool _bFromFirstInternal, rsqResource.FUNC_RESOURCE__ADJUST_IMAGE _func, int _width, int _height, object _loadKey)
    {
        this.fileName = _fileName;
        this.resSrcType = _resSrcType;
        this.expansion = _expansion;
        this.bFromFirstInternal = _bFromFirstInternal;
        this.func = _func;
        this.width = _width;
        this.height = _height;
        this.loadKey = _loadKey;
    }
}
