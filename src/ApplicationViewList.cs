/*
 * Pairs an application type with a two-dimensional array of view strings, both set through the one
 * constructor.
 */
using Torrimex.Navsuite.Common.Enumerations;

namespace Torrimex.Navsuite.Common.UI
{
	public struct ApplicationViewList
	{
		public ApplicationType AppType;
        public string[,] Views;		
		public ApplicationViewList(ApplicationType appType, string[,] views)
		{
			AppType = appType;
			Views = views;
		}
	}
}
