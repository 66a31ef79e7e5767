/*
 * Rewrites query expressions that test a channel into expressions on the GIST channel properties.
 * Convert dispatches on the expression type. An equality on ChannelID is resolved to the mapped
 * GistChannel's object ID. Null and not-null tests on ChannelID or Channel are renamed to
 * GistChannelID or GistChannel. Any other expression, or a test on any other property, comes back
 * as the same instance.
 */
using System;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ChannelIDQueryExpressionConverterAttribute : Attribute, IQueryExpressionConverter
	{
		public ChannelIDQueryExpressionConverterAttribute()
		{
		}

		#region IQueryExpressionConverter implementation

		public IQueryExpression Convert(IQueryExpression expression)
		{
			if (expression is QueryExpressionEqual)
				return ConvertEqual(expression as QueryExpressionEqual);
			else if (expression is QueryExpressionIsNull)
				return ConvertIsNull(expression as QueryExpressionIsNull);
			else if (expression is QueryExpressionIsNotNull)
				return ConvertIsNotNull(expression as QueryExpressionIsNotNull);
			return expression;
		}

		#endregion

		#region private methods

		private IQueryExpression ConvertEqual(QueryExpressionEqual expression)
		{
			if (expression.Property != "ChannelID")
				return expression;

			GistChannel gChan = GetGistChannel(expression.CompareOID);
			// A channel ID that resolves to no Channel, or to a Channel without a GIST mapping,
			// becomes an always-false expression, so the query matches nothing instead of failing.
			if (gChan == null)
				return new QueryExpressionFalse();
			return new QueryExpressionEqual("GistChannelID", gChan.ObjectID);
		}

		private IQueryExpression ConvertIsNull(QueryExpressionIsNull expression)
		{
			if (expression.Property == "ChannelID")
				return new QueryExpressionIsNull("GistChannelID");
			else if (expression.Property == "Channel")
				return new QueryExpressionIsNull("GistChannel");
			return expression;
		}

		private IQueryExpression ConvertIsNotNull(QueryExpressionIsNotNull expression)
		{
			if (expression.Property == "ChannelID")
				return new QueryExpressionIsNotNull("GistChannelID");
			else if (expression.Property == "Channel")
				return new QueryExpressionIsNotNull("GistChannel");
			return expression;
		}

		private GistChannel GetGistChannel(IObjectID channelID)
		{
			// The as-cast yields null when the ID loads something other than a Channel.
			Channel channel = Query.GetSingleInstance(channelID) as Channel;
			if (channel == null)
				return null;
			return GistChannelMapper.GetGistChannelFromMapping(channel);
		}
		#endregion
	}
}
