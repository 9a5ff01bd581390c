namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// A node of a binary tree. Setting a child makes this node the child's parent.
    /// </summary>
    /// <typeparam name="T">The type of the value the node holds.</typeparam>
    public class BinaryNode<T>
    {
        private T value;
        private BinaryNode<T> parent;
        private BinaryNode<T> left;
        private BinaryNode<T> right;

        public BinaryNode(T value)
        {
            this.value = value;
        }

        /// <summary>
        /// Gets the value of the node.
        /// </summary>
        public T Value
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Gets or sets the parent node; null for the root.
        /// </summary>
        public BinaryNode<T> Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                // This changes only the upward link; the new parent's Left and Right are not
                // updated.
                this.parent = value;
            }
        }

        /// <summary>
        /// Gets or sets the left child.
        /// </summary>
        public BinaryNode<T> Left
        {
            get
            {
                return this.left;
            }
            set
            {
                // Only the new child's Parent is set. A child replaced here keeps this node as its
                // Parent, and a node taken from another parent stays in that parent's slot too.
                this.left = value;
                // Assigning null empties the slot and touches no Parent link.
                if (value != null)
                {
                    value.parent = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets the right child.
        /// </summary>
        public BinaryNode<T> Right
        {
            get
            {
                return this.right;
            }
            set
            {
                this.right = value;
                if (value != null)
                {
                    value.parent = this;
                }
            }
        }

        /// <summary>
        /// Gets whether the node has no children.
        /// </summary>
        public bool IsLeaf
        {
            get
            {
                return this.left == null && this.right == null;
            }
        }
    }
}
