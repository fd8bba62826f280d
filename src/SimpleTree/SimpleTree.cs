/*
 * Provides generic tree nodes and two non-recursive walkers over them: a preorder walk driven by a
 * stack of child enumerators and a breadth-first walk driven by a queue. A node enumerates only
 * its direct children, so the walkers descend by asking each node they return for its own
 * children. The first MoveNext of either walker returns the root itself.
 */
using System;
using System.Collections.Generic;

namespace SimpleTree
{
    public class TreeNode<DATATYPE> : IEnumerable<TreeNode<DATATYPE>>
    {
        /// <summary>
        /// Holds only the direct children, and AddChild prepends, so children added A then B are
        /// enumerated B, A.
        /// </summary>
        private LinkedList<TreeNode<DATATYPE>> _childList;        

        public TreeNode(DATATYPE data) {
            this.data = data;
            _childList = new LinkedList<TreeNode<DATATYPE>>();
        }

        IEnumerator<TreeNode<DATATYPE>> IEnumerable<TreeNode<DATATYPE>>.GetEnumerator() {
            return (IEnumerator<TreeNode<DATATYPE>>)_childList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return (System.Collections.IEnumerator)_childList.GetEnumerator();
        }

        public TreeNode<DATATYPE> parent { get; private set; }

        public DATATYPE data { get; private set; }
        
        public void AddChild(TreeNode<DATATYPE> node) {
            node.parent = this;
            _childList.AddFirst(node);
        }
        
        /// <summary>
        /// The public struct enumerator lets foreach over a node avoid boxing, while the explicit
        /// interface versions return the same enumerator boxed.
        /// </summary>
        public LinkedList<TreeNode<DATATYPE>>.Enumerator GetEnumerator() {
            return _childList.GetEnumerator();
        }
    }

    public struct PreorderEnumerator<T> : 
        IEnumerator<TreeNode<T>>
    {
        private TreeNode<T> _root;
        private TreeNode<T> _current;
        /// <summary>
        /// Each entry is the child enumerator of one node on the path from the root, and the top
        /// entry is the list being walked at the deepest level.
        /// </summary>
        private Stack<IEnumerator<TreeNode<T>>> _stack;
        private bool _raw;

        public PreorderEnumerator(TreeNode<T> node) {
            _root = node;
            _current = null;
            _stack = new Stack<IEnumerator<TreeNode<T>>>();
            _raw = true;
        }
        object System.Collections.IEnumerator.Current {
            get {
                // Throws before the first MoveNext and after the walk has emptied the stack.
                if (_raw || (_stack.Count == 0)) {
                    throw new InvalidOperationException();
                }
                return _current;
            }
        }

        void System.Collections.IEnumerator.Reset() {
            _current = null;
            _stack.Clear();
            _raw = true;
        }

        public TreeNode<T> Current {
            get { return _current; }
        }

        public void Dispose() { }

        public bool MoveNext(){
            if (_raw) {
                _current = _root;
                _raw = false;
                // The root's child enumerator goes on the stack, so the next call starts on its
                // first child.
                _stack.Push((IEnumerator<TreeNode<T>>)_root.GetEnumerator());
                return true;
            }
            // Exhausted child lists are popped, returning to the parent level; for root R whose
            // list holds A then B, and A's list holds C, the order is R, A, C, B.
            while ((_stack.Count > 0) && (!_stack.Peek().MoveNext())) {
                _stack.Pop().Dispose();
            }
            if (_stack.Count > 0) {
                _current = _stack.Peek().Current;
                // Pushing the children of the node just returned makes the walk depth-first.
                _stack.Push((IEnumerator<TreeNode<T>>)_current.GetEnumerator());  
                return true;
            }
            _current = null;
            return false;
        }
        
    }

    public struct BFSEnumerator<T> :
        IEnumerator<TreeNode<T>>
    {
        private TreeNode<T> _current;
        private Queue<TreeNode<T>> _queue;

        private TreeNode<T> _root;
        private bool _raw;

        public BFSEnumerator(TreeNode<T> node) {
            _root = node;
            _current = null;
            _queue = new Queue<TreeNode<T>>();
            _raw = true;
        }
        object System.Collections.IEnumerator.Current {
            get {
                // Throws before the first MoveNext and after the walk has ended.
                if (_raw || (_current == null)) {
                    throw new InvalidOperationException();
                }
                return _current;
            }
        }

        void System.Collections.IEnumerator.Reset() {
            _current = null;
            _queue.Clear();
            _raw = true;
        }

        public TreeNode<T> Current {
            get { return _current; }
        }

        public void Dispose() { }

        public bool MoveNext() {
            if (_raw) {
                // Each returned node's children are queued, so nodes come level by level; with the
                // same tree R(A(C), B) the order is R, A, B, C.
                _current = _root;
                foreach (var child in _current) {
                    _queue.Enqueue(child);
                }
                _raw = false;
                return true;
            } else if (_queue.Count > 0) {
                _current = _queue.Dequeue();
                foreach (var child in _current) {
                    _queue.Enqueue(child);
                }
                return true;
            }           
            _current = null;
            return false;
        }
    }
}
