using System;
namespace PublicUIComponent
{
	/// <summary>
	/// Move type
	/// </summary>
	public enum NodeMoveType
	{
		NodeMoveUp = 0,
		NodeMoveDown = 1,
		NodeMoveLeft = 2,
		NodeMoveRight = 3,
		AsSelfSubNode = 4,
		NoMove = 5
	}
	/// <summary>
	/// Passed with SuperTreeView.NodeMove after a node changes place; PrevPath holds its FullPath
	/// from before the move.
	/// </summary>
	public class NodeMoveEventArgs: EventArgs
	{
		public SuperTreeViewNode node;  //告诉监视者哪个节点改变了
		public string PrevPath;   //节点改变前的path
		/// <summary>
		/// Move type
		/// </summary>
		public NodeMoveType MoveType;
		/// <summary>
		/// default
		/// </summary>
		public NodeMoveEventArgs()
		{

		}
	}
}
