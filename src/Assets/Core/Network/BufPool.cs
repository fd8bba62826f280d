/*
 * Recycles BufObject instances through a free list and a separate queue of in-use buffers. Callers
 * take a free buffer, fill it, and queue it with PushUsingBuf. A consumer removes queued buffers
 * with TakeUsingBuf and returns them through GivebackFreeBuf. Reset moves every queued buffer
 * straight back to the free list without clearing its UseLength or MsgId.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Core.Network
{
    public class BufPool
    {
        readonly System.Collections.Generic.List<BufObject> _freeBufObjects = new System.Collections.Generic.List<BufObject>();
        readonly System.Collections.Generic.List<BufObject> _usingBufObjects = new System.Collections.Generic.List<BufObject>();

        public void Initialize()
        {
        }

        public void Reset()
        {
            foreach (var buf in _usingBufObjects)
            {
                _freeBufObjects.Add(buf);
            }
            _usingBufObjects.Clear();
        }

        public void Uninitialize()
        {
            _freeBufObjects.Clear();
            _usingBufObjects.Clear();
        }

        public BufObject TakeFreeBuf()
        {
            // An empty free list grows by one new buffer, so taking never returns null.
            if (_freeBufObjects.Count == 0)
            {
                _freeBufObjects.Add(new BufObject());
            }

            var bufObject = _freeBufObjects[0];

            _freeBufObjects.Remove(bufObject);

            return bufObject;
        }

        public void GivebackFreeBuf(BufObject bufObject)
        {
            // Clearing the length and id makes a reused buffer start empty, but its bytes keep
            // their old contents.
            bufObject.UseLength = 0;
            bufObject.MsgId = 0;
            _freeBufObjects.Add(bufObject);
        }

        public int GetUsingBufCount()
        {
            return _usingBufObjects.Count;
        }

        public BufObject TakeUsingBuf(int index)
        {
            int count = GetUsingBufCount();
            if (index >= count)
            {
                return null;
            }

            var buffObject = _usingBufObjects[index];
            // Removing shifts later entries down, so repeatedly taking index 0 drains the queue in
            // push order.
            _usingBufObjects.Remove(buffObject);
            return buffObject;
        }

        public void PushUsingBuf(BufObject bufObject)
        {
            _usingBufObjects.Add(bufObject);
        }
    }
}
