/*
 * Counts touches on stickers, adding a count only when the sticker name differs from the last one
 * seen. A count of 0 resets everything. For example, ("A",1) gives 1, ("A",1) again stays 1,
 * ("B",1) gives 2, and any call with 0 gives 0 with an empty name.
 */
using UnityEngine;

public class StickersMultiTouchCount : MonoBehaviour
{
    private int _stickersTouchCount = 0;
    string stickerName = string.Empty;

    public int GetStickersCount()
    {
        return _stickersTouchCount;
    }

    public void SetStickerValues(string _stickerObjectName, int _count)
    {
        if (!stickerName.Equals(_stickerObjectName))
        {
            _stickersTouchCount += _count;
        }

        stickerName = _stickerObjectName;

        if (_count == 0)
        {
            _stickersTouchCount = 0;
            stickerName = string.Empty;
        }
    }

    public string GetStickerName()
    {
        return stickerName;
    }
}
