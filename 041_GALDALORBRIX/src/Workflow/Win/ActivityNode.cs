/*
 * Draws a workflow activity as a diagram node whose look reflects its state. The first constructor
 * sets shape, font, shadow and border from the child and layout flags, and stores the activity's
 * Guid in Tag. The second chains to it, then picks a fill colour and icon. FindNode finds a node
 * again by that Guid.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Lassalle.Flow;

namespace GALDALOR.BRIX.Workflow.Win
{
	public class ActivityNode : Lassalle.Flow.Node
	{
		public ActivityNode(float left, float top, float width, float height, Font font, Color color, string text, Guid activityOID, bool hasChildren, bool flowLayout)
			: base(left, top, width, height, text)
		{
			// ActivityOID and FindNode cast Tag back to Guid, so Tag must keep holding a Guid or
			// those casts throw.
			Tag = activityOID;
			Shape = NodeShapeStyle; 
			Font = font;
			TextColor = color;
			// Nodes with children get a dashed border outside flow layout, and a bold font and
			// larger cyan shadow inside it.
			if (hasChildren && !flowLayout)
			{
				this.DashStyle = DashStyle.Dash;
			}
			Shape.Style = ShapeStyle.Ellipse;
			Shadow = new Shadow(ShadowStyle.Outer, Color.RoyalBlue, new Size(2, 2));
			if (hasChildren && flowLayout)
			{
				Font = new Font(font, FontStyle.Bold); 
				Shadow = new Shadow(ShadowStyle.Outer, Color.Cyan, new Size(4, 4));
			}
		}

		public ActivityNode(float left, float top, float width, float height, Font font, Color color, string text, Guid activityOID, bool hasChildren, ExecutionStateEnum state, bool showWithColor, bool showWithIcon, bool flowLayout, bool overdue)
			: this(left, top, width, height, font, color, text, activityOID, hasChildren, flowLayout)
		{
			ActivityIcons icon = ActivityIcons.None;
			Color newColor = Color.White;
			// Overdue overrides every state: the fill turns red and no icon is set.
			if (overdue) newColor = Color.Red;
			else
			{
				switch (state)
				{
					case ExecutionStateEnum.CheckedOut :
						{
							newColor = Color.Silver;
							icon = ActivityIcons.CheckedOut;
							break;
						}
					case ExecutionStateEnum.Completed :
						{
							newColor = Color.LightGreen;
							icon = ActivityIcons.Completed;
							break;
						}
					// Preparation and the states below keep the white fill and no icon.
					case ExecutionStateEnum.Preparation: break;
					case ExecutionStateEnum.Started :
						{
							newColor = Color.Azure;
							icon = ActivityIcons.Started;
							break;
						}
					case ExecutionStateEnum.Timeout:
					case ExecutionStateEnum.TimeoutOverdue:
					case ExecutionStateEnum.CannotComplete: { newColor = Color.PaleGoldenrod; icon = ActivityIcons.Other; break; }
					case ExecutionStateEnum.ConditionIsInError: break;
					case ExecutionStateEnum.AllowRetry: break;
					case ExecutionStateEnum.AllowForcedCompleted: break;
					case ExecutionStateEnum.RejectedFromOtherActivity: break;
					default: break;
				}
			}

			if (showWithColor) FillColor = newColor;
			if (showWithIcon && icon != ActivityIcons.None)
			{
				// The icon's numeric enum value is used as the image index.
				ImageIndex = (int)icon;
				ImagePosition = 0;
			}
		}

		private static Shape _shapeStyle = null;
		private static Shape NodeShapeStyle
		{
			get
			{
				// Created on first access, then the same object is returned each time.
				if (_shapeStyle == null)
					_shapeStyle = new Shape(ShapeStyle.Wave, ShapeOrientation.Left);
				return _shapeStyle;
			}
		}

		public Guid ActivityOID
		{
			get
			{
				return (Guid)Tag;
			}
		}

		public static ActivityNode FindNode(Lassalle.Flow.AddFlow.NodesCollection nodes, Guid activityOID)
		{
			// Skips nodes of other types and returns the first match, or null when none matches.
			foreach (Lassalle.Flow.Node node in nodes)
			{
				if (node is ActivityNode)
				{
					ActivityNode activityNode = (ActivityNode)node;
					if (activityNode.ActivityOID == activityOID)
						return activityNode;
				}
			}
			return null;
		}
	}
}
