/*
 * Builds an OxyPlot stair-step chart with a date axis at the bottom and a value axis at the left,
 * neither of which zooms or pans. Points are paired by index up to the shorter list, so any extra
 * entries in the longer list are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements
{
    public class SAOMovementPlot
    {
        public PlotModel CreatePlotModel(string title, List<DateTime> xDates, List<double> yValues, bool isMoneyline = false)
        {
            var plot = new PlotModel { Title = title };
            plot.Axes.Add(new DateTimeAxis { Position = AxisPosition.Bottom, StringFormat = "M/d", IsZoomEnabled = false, IsPanEnabled = false });
            var min = yValues.Count > 0 ? yValues.Min() : 0;
            var max = yValues.Count > 0 ? yValues.Max() : 0;
            // The padding is a tenth of the range, and at least 1. Values from -110 to 150 give a
            // range of 260, a padding of 26 and an axis from -136 to 176. With no values, the axis
            // runs from -1 to 1.
            var pad = Math.Max(1, (max - min) * 0.1);
            plot.Axes.Add(new LinearAxis
            {
                Position = AxisPosition.Left, Minimum = min - pad, Maximum = max + pad, IsZoomEnabled = false, IsPanEnabled = false,
                LabelFormatter = v => isMoneyline && v > 0 ? "+" + v : v.ToString()
            });
            var series = new StairStepSeries { StrokeThickness = 2, VerticalStrokeThickness = 2 };
            for (var i = 0; i < Math.Min(xDates.Count, yValues.Count); i++)
                series.Points.Add(new DataPoint(DateTimeAxis.ToDouble(xDates[i]), yValues[i]));
            plot.Series.Add(series);
            return plot;
        }
    }
}
