/*
 * Holds a summary text containing <<tag>> placeholders and the aggregate rows whose results fill
 * them. Text returns the filled text and TextWithTags the raw one. Adding a row marks the parent
 * KnowledgeControl's path invalid, so ParentKnowledgeControl has to be set before rows are added.
 */
using System;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	public class DBAggregateSummary
	{
		private string _text;
		private DBAggregateRowCollection _aggregates=new DBAggregateRowCollection();
		private KnowledgeControl _parentKnowledgeControl;

		public DBAggregateRowCollection Aggregates
		{
			get{return this._aggregates;}
			set{this._aggregates=value;}
		}

		public string Text
		{
			get{return ReplaceTagsWithValues();}
			set{_text=value;}
		}
		public string TextWithTags
		{
			get{return _text;}
		}

		public DBAggregateSummary()
		{
			_aggregates.DBAggregateRowAdded+=new EventHandler(DBAggregateRowAdded);
		}
		private void DBAggregateRowAdded(object sender,System.EventArgs e)
		{
			_parentKnowledgeControl.IsPathValid=false;
		}
		public KnowledgeControl ParentKnowledgeControl
		{
			get{return _parentKnowledgeControl;}
			set{_parentKnowledgeControl=value;}
		}

		/// <summary>
		/// A null text gives "". Rows whose Result is null leave their tag in place. For example,
		/// "Total: &lt;&lt;SUM1&gt;&gt;" with a row tagged SUM1 whose Result is 42 gives "Total:
		/// 42".
		/// </summary>
		private string ReplaceTagsWithValues()
		{
			string temp=_text;
			if(temp==null) return "";
			if(_aggregates!=null)
			{
				for(int i=0;i<_aggregates.Count;i++)
				{
					if(((DBAggregateSummaryItem)_aggregates[i]).Result!=null)
						temp=temp.Replace("<<" + _aggregates[i].AggregateTag +">>",((DBAggregateSummaryItem)_aggregates[i]).Result.ToString());
				}
			}
			return temp;
		}
	}
}
