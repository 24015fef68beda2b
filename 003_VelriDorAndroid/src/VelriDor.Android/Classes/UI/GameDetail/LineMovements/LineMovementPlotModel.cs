/*
 * Holds one line-movement chart: its OxyPlot model, the dates and values behind it, and its
 * opening and current values as text.
 */
using System;
using System.Collections.Generic;
using OxyPlot;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements
{
    public class LineMovementPlotModel : Java.Lang.Object
    {
        public PlotModel plotModel;
        public List<DateTime> dates = new List<DateTime>();
        public List<double> values = new List<double>();
        public string openingMovementValue;
        public string currentMovementValue;
    }
}
