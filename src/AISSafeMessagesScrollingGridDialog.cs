/*
 * Sets up a dialog listing AIS messages in a scrolling grid. DoInitialisation gives it a key and
 * translated title, initialises the grid with the column widths and adds one translated header row
 * of time, MMSI and message.
 */
using System;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
	public class AISSafeMessagesScrollingGridDialog : AISSourcesScrollingGridDialog 
    {
		private System.ComponentModel.IContainer components;
		new private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
		}

        /// <summary>
        /// One width per header cell, in the same order as GetAISMessagesListHeaderRow.
        /// </summary>
        private static float[] AISMessagesListColumns = new float[] {0.125F, 0.125F, 75};

        /// <summary>
        /// GetAISMessagesListHeaderRow.
        /// </summary>
        private String[] GetAISMessagesListHeaderRow()
        {
            return new string[] { LT.Get("Time"), LT.Get("MMSI"), LT.Get("Message") };
        }

		protected override void DoInitialisation()
		{
			Key = "_dialogAISMessagesList"; 
			DialogTitle = LT.Get("AIS Messages List");
			GridInitialise(3, 45, AISMessagesListColumns);
			GridAddHeaderRow("row0", GetAISMessagesListHeaderRow());
		}
	}
}
