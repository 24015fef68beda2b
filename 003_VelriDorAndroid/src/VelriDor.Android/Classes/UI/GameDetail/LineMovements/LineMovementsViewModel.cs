/*
 * Builds chart data for one game's odds history. Each public builder reads the shared game field
 * and orders its odds movements by time. It then turns one market (away or home spread, away or
 * home moneyline, or total) into matching lists of dates and values, and wraps them with an
 * OxyPlot model and opening and current labels in a LineMovementPlotModel. The game field has to
 * be assigned before any builder runs, and each builder returns null when the game, its odds or
 * its movement list is missing. The builders share no state besides game, so their call order does
 * not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Lifecycle;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Android.Graphics;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements
{
    /// <summary>
    /// An AndroidX lifecycle ViewModel, so its fields survive configuration changes of the screen
    /// that holds it.
    /// </summary>
    public class LineMovementsViewModel:ViewModel
    {
        /// <summary>
        /// Live-data holder that this class only reads, through GetLineMovements. None of the
        /// builders write to it, so its value has to be set from outside.
        /// </summary>
        public readonly MutableLiveData lineMovementPlotModel = new MutableLiveData();

        /// <summary>
        /// The game whose odds movements every builder reads. When it, its odds or its movements
        /// are null, the builders return null instead of a plot.
        /// </summary>
        public SAOGame game;

        /// <summary>
        /// The as cast yields null both when nothing has been stored and when the stored value is
        /// some other type.
        /// </summary>
        public LineMovementPlotModel GetLineMovements()
        {
            return lineMovementPlotModel.Value as LineMovementPlotModel;
        }

        /// <summary>
        /// Builds points for the away side's spread. Each usable movement adds one date and one
        /// value, signed from the away side's point of view.
        /// </summary>
        public LineMovementPlotModel makeAwaySpreadPlot()
        {
            var returnPlotModel = new LineMovementPlotModel();
            var plotBuilder = new SAOMovementPlot();
            List<double> yValues = new List<double>();
            List<DateTime> xDates = new List<DateTime>();
         
            // OrderBy on a nullable date puts movements with no moneyline date ahead of dated
            // ones. The null-conditional chain makes sortedMovements null when game, odds or
            // movements is null, and the next check turns that into a null result.
            var sortedMovements = game?.odds?.movements?.OrderBy(arg => arg?.moneyline?.date).ToList();
            if (sortedMovements == null)
            {
                return null;
            }
            else
            {
                foreach (var movement in sortedMovements)
                {
                    // Skips entries without a spread value or a moneyline date. This keeps the
                    // date list and the value list the same length and in step.
                    if (movement != null && movement?.spread?.value != null && movement?.moneyline?.date != null)
                    {
                        // Spread values are negated when the away team is the favorite. A value of
                        // 3.5 with favorite "away" is plotted as -3.5, and the same value with the
                        // home side favored stays 3.5.
                        if (DataManager.Manager.getFavorite(movement.spread).Equals("away"))
                        {
                            yValues.Add(movement.spread.value * -1);
                        }
                        else
                        {
                            yValues.Add(movement.spread.value);
                        }
                        
                        // The moneyline date is a Unix timestamp, and every spread point is placed
                        // on the time axis by it.
                        DateTime dt = Utils.UnixTimeStampToDateTime((double)movement.moneyline.date);
                        xDates.Add(dt);
                    }
                }

                // The labels are read from the first and last entries of the whole sorted list,
                // not from the filtered points. Each label is set only when getFavorite returns a
                // non-null answer, and otherwise stays unset.
                if (sortedMovements.Count > 0)
                {
                    if (DataManager.Manager.getFavorite(sortedMovements[0]?.spread) != null)
                    {
                        if (DataManager.Manager.getFavorite(sortedMovements[0]?.spread).Equals("away"))
                        {
                            // The favored side gets a negative label, so a value of 3.5 gives
                            // "-3.5". The other branch prefixes "+", giving "+3.5".
                            returnPlotModel.openingMovementValue = (sortedMovements[0]?.spread?.value * -1).ToString();
                        }
                        else
                        {
                            returnPlotModel.openingMovementValue = "+" +  sortedMovements[0]?.spread?.value.ToString();
                        }
                    }
                    
                    if (DataManager.Manager.getFavorite(sortedMovements[sortedMovements.Count-1].spread) != null)
                    {
                        if (DataManager.Manager.getFavorite(sortedMovements[sortedMovements.Count - 1].spread).Equals("away"))
                        {
                            returnPlotModel.currentMovementValue = (sortedMovements[sortedMovements.Count - 1].spread?.value * -1).ToString();
                        }
                        else
                        {
                            returnPlotModel.currentMovementValue = "+" +  sortedMovements[sortedMovements.Count - 1].spread?.value.ToString();
                        }
                    }
                }
            }
            
            // When no movement qualified, a single point of 0 at the current local time is added,
            // so the chart builder never receives empty lists.
            if (xDates.Count == 0 && yValues.Count == 0)
            {
                yValues.Add(0);
                xDates.Add(DateTime.Now);
            }
            // The first argument is passed as null, and the dates and values are handed over in
            // matching order.
            var plot = plotBuilder.CreatePlotModel(null, xDates, yValues);
            // OxyThickness takes left, top, right and bottom, so only the left and bottom edges of
            // the plot area get a border of 1.
            plot.PlotAreaBorderThickness = new OxyThickness(1, 0, 0, 1);
            
            // Parsing these strings gives 0, 133 and 255, the red, green and blue parts of the
            // single default series color set below.
            var r = byte.Parse("00");
            var g = byte.Parse("133");
            var b = byte.Parse("255");

            // A one-entry DefaultColors list makes every series that has no color of its own draw
            // in this color.
            plot.DefaultColors = new List<OxyColor>
            {
                OxyColor.FromRgb(r, g, b)
            };
            
            // The returned model carries the same lists that were handed to the plot. The caller
            // therefore sees exactly the charted points, including the fallback point.
            returnPlotModel.plotModel = plot;
            returnPlotModel.dates = xDates;
            returnPlotModel.values = yValues;
            return returnPlotModel;
        }
        
        /// <summary>
        /// Mirror of the away spread builder from the home side. Values are negated when
        /// getFavorite names "home", so a 3.5 spread with the home team favored is plotted as -3.5.
        /// </summary>
        public LineMovementPlotModel makeHomeSpreadPlot()
        {
            var returnPlotModel = new LineMovementPlotModel();
            var plotBuilder = new SAOMovementPlot();
            List<double> yValues = new List<double>();
            List<DateTime> xDates = new List<DateTime>();
            
            var sortedMovements = game?.odds?.movements?.OrderBy(arg => arg?.moneyline?.date).ToList();
            if (sortedMovements == null)
            {
                return null;
            }
            else
            {
                foreach (var movement in sortedMovements)
                {
                    if (movement != null && movement?.spread?.value != null && movement?.moneyline?.date != null)
                    {
                        // Only the side name in this comparison differs from the away version; the
                        // filtering and date handling are the same.
                        if (DataManager.Manager.getFavorite(movement.spread).Equals("home"))
                        {
                            yValues.Add(movement.spread.value * -1);
                        }
                        else
                        {
                            yValues.Add(movement.spread.value);
                        }
                        
                        DateTime dt = Utils.UnixTimeStampToDateTime((double)movement.moneyline?.date);
                        xDates.Add(dt);
                    }
                }

                // The labels follow the same first-and-last rule as the away version, with the
                // sign flipped for a home favorite.
                if (sortedMovements.Count > 0)
                {
                    if (DataManager.Manager.getFavorite(sortedMovements[0]?.spread) != null)
                    {
                        if (DataManager.Manager.getFavorite(sortedMovements[0]?.spread).Equals("home"))
                        {
                            returnPlotModel.openingMovementValue = (sortedMovements[0]?.spread?.value * -1).ToString();
                        }
                        else
                        {
                            returnPlotModel.openingMovementValue = "+" +  sortedMovements[0]?.spread?.value.ToString();
                        }
                    }
                    
                    if (DataManager.Manager.getFavorite(sortedMovements[sortedMovements.Count - 1]?.spread) != null)
                    {
                        if (DataManager.Manager.getFavorite(sortedMovements[sortedMovements.Count - 1]?.spread).Equals("home"))
                        {
                            returnPlotModel.currentMovementValue = (sortedMovements[sortedMovements.Count - 1].spread?.value * -1).ToString();
                        }
                        else
                        {
                            returnPlotModel.currentMovementValue = "+" +  sortedMovements[sortedMovements.Count - 1].spread?.value.ToString();
                        }
                    }
                }
            }
            
            if (xDates.Count == 0 && yValues.Count == 0)
            {
                yValues.Add(0);
                xDates.Add(DateTime.Now);
            }
            var plot = plotBuilder.CreatePlotModel(null, xDates, yValues);
            plot.PlotAreaBorderThickness = new OxyThickness(1, 0, 0, 1);
            
            var r = byte.Parse("00");
            var g = byte.Parse("133");
            var b = byte.Parse("255");

            plot.DefaultColors = new List<OxyColor>
            {
                OxyColor.FromRgb(r, g, b)
            };
            
            returnPlotModel.plotModel = plot;
            returnPlotModel.dates = xDates;
            returnPlotModel.values = yValues;
            return returnPlotModel;
        }
        
        /// <summary>
        /// Plots the away moneyline price over time. Unlike the spread builders, it plots the
        /// values as stored, with no sign change.
        /// </summary>
        public LineMovementPlotModel makeAwayMoneylinePlot()
        {
            var returnPlotModel = new LineMovementPlotModel();
            var plotBuilder = new SAOMovementPlot();
            List<double> yValues = new List<double>();
            List<DateTime> xDates = new List<DateTime>();
            
            var sortedMovements = game?.odds?.movements?.OrderBy(arg => arg?.moneyline?.date).ToList();
            if (sortedMovements == null)
            {
                return null;
            }
            else
            {
                foreach (var movement in sortedMovements)
                {
                    // The nested checks below repeat this condition. Any entry that passes it adds
                    // exactly one value and one date.
                    if (movement != null && movement?.moneyline?.away != null && movement?.moneyline?.date != null)
                    {
                        if (movement != null)
                        {
                            if (movement.moneyline != null)
                            {
                                if (movement.moneyline.date != null)
                                {
                                    yValues.Add((double)(movement.moneyline.away));
                                    DateTime dt = Utils.UnixTimeStampToDateTime((double)movement.moneyline.date);
                                    xDates.Add(dt);
                                }
                            }
                        }
               
                    }
                }

                if (sortedMovements.Count > 0)
                {
                    // Positive prices get an explicit plus, so 150 becomes "+150" while -120 stays
                    // "-120". A missing price makes the comparison false and falls through to the
                    // plain ToString branch.
                    if (sortedMovements[0]?.moneyline?.away > 0)
                    {
                        returnPlotModel.openingMovementValue = "+" + sortedMovements[0]?.moneyline?.away;
                    }
                    else
                    {
                        returnPlotModel.openingMovementValue = sortedMovements[0]?.moneyline?.away.ToString();
                    }
                    
                    if (sortedMovements[sortedMovements.Count - 1].moneyline?.away > 0)
                    {
                        returnPlotModel.currentMovementValue = "+" + sortedMovements[sortedMovements.Count - 1]?.moneyline?.away;
                    }
                    else
                    {
                        returnPlotModel.currentMovementValue = sortedMovements[sortedMovements.Count-1]?.moneyline?.away.ToString();
                    }
                }
            }
            
            if (xDates.Count == 0 && yValues.Count == 0)
            {
                yValues.Add(0);
                xDates.Add(DateTime.Now);
            }
            // The moneyline builders pass true as a fourth argument, which the spread and total
            // builders leave out.
            var plot = plotBuilder.CreatePlotModel(null, xDates, yValues, true);
            plot.PlotAreaBorderThickness = new OxyThickness(1, 0, 0, 1);
            
            var r = byte.Parse("00");
            var g = byte.Parse("133");
            var b = byte.Parse("255");

            plot.DefaultColors = new List<OxyColor>
            {
                OxyColor.FromRgb(r, g, b)
            };
            
            returnPlotModel.plotModel = plot;
            returnPlotModel.dates = xDates;
            returnPlotModel.values = yValues;
            return returnPlotModel;
        }

        
        /// <summary>
        /// Home counterpart of the away moneyline builder. It uses moneyline.home for both the
        /// values and the labels, with the same plus-sign rule.
        /// </summary>
        public LineMovementPlotModel makeHomeMoneylinePlot()
        {
            var returnPlotModel = new LineMovementPlotModel();
            var plotBuilder = new SAOMovementPlot();
            List<double> yValues = new List<double>();
            List<DateTime> xDates = new List<DateTime>();
            
            var sortedMovements = game?.odds?.movements?.OrderBy(arg => arg?.moneyline?.date).ToList();
            if (sortedMovements == null)
            {
                return null;
            }
            else
            {
                foreach (var movement in sortedMovements)
                {
                    // An entry needs both a home price and a moneyline date, so the two lists grow
                    // together.
                    if (movement != null && movement?.moneyline?.home != null && movement?.moneyline?.date != null)
                    {
                        yValues.Add((double)(movement.moneyline.home));
                        DateTime dt = Utils.UnixTimeStampToDateTime((double)movement.moneyline.date);
                        xDates.Add(dt);
                    }
                }

                if (sortedMovements.Count > 0)
                {
                    // For example, a home price of 110 gives "+110" and -130 gives "-130". The
                    // last entry's label uses the same rule.
                    if (sortedMovements[0]?.moneyline?.home > 0)
                    {
                        returnPlotModel.openingMovementValue = "+" + sortedMovements[0]?.moneyline?.home;
                    }
                    else
                    {
                        returnPlotModel.openingMovementValue = sortedMovements[0]?.moneyline?.home.ToString();
                    }
                    
                    if (sortedMovements[sortedMovements.Count - 1]?.moneyline?.home > 0)
                    {
                        returnPlotModel.currentMovementValue = "+" + sortedMovements[sortedMovements.Count - 1].moneyline?.home;
                    }
                    else
                    {
                        returnPlotModel.currentMovementValue = sortedMovements[sortedMovements.Count - 1]?.moneyline?.home.ToString();
                    }
                }
            }
            
            if (xDates.Count == 0 && yValues.Count == 0)
            {
                yValues.Add(0);
                xDates.Add(DateTime.Now);
            }
            var plot = plotBuilder.CreatePlotModel(null, xDates, yValues, true);
            plot.PlotAreaBorderThickness = new OxyThickness(1, 0, 0, 1);
            
            var r = byte.Parse("00");
            var g = byte.Parse("133");
            var b = byte.Parse("255");

            plot.DefaultColors = new List<OxyColor>
            {
                OxyColor.FromRgb(r, g, b)
            };
            returnPlotModel.plotModel = plot;
            returnPlotModel.dates = xDates;
            returnPlotModel.values = yValues;
            return returnPlotModel;
        }
        
        /// <summary>
        /// Plots the game total over time. Totals belong to no side, so values and labels are used
        /// without sign changes or plus prefixes.
        /// </summary>
        public LineMovementPlotModel makeTotalPlot()
        {
            var returnPlotModel = new LineMovementPlotModel();
            var plotBuilder = new SAOMovementPlot();
            List<double> yValues = new List<double>();
            List<DateTime> xDates = new List<DateTime>();
            
            // Sorts by the total's own date, while each point's x position below still comes from
            // the moneyline date.
            var sortedMovements = game?.odds?.movements?.OrderBy(arg => arg?.total?.date).ToList();
            if (sortedMovements == null)
            {
                return null;
            }
            else
            {
                foreach (var movement in sortedMovements)
                {
                    // An entry needs a total value and a moneyline date to be plotted, which keeps
                    // the two lists aligned.
                    if (movement != null && movement?.total?.value != null && movement?.moneyline?.date!=null)
                    {
                        yValues.Add(movement.total.value);
                        DateTime dt = Utils.UnixTimeStampToDateTime((double)movement.moneyline.date);
                        xDates.Add(dt);
                    }
                }

                if (sortedMovements.Count > 0)
                {
                    // The labels are the raw first and last totals, for example "47.5". An entry
                    // or total that is null gives a null label.
                    returnPlotModel.openingMovementValue = sortedMovements[0]?.total?.value.ToString();
                    returnPlotModel.currentMovementValue = sortedMovements[sortedMovements.Count-1]?.total?.value.ToString();
                }
            }
            
            if (xDates.Count == 0 && yValues.Count == 0)
            {
                yValues.Add(0);
                xDates.Add(DateTime.Now);
            }
            var plot = plotBuilder.CreatePlotModel(null, xDates, yValues);
            plot.PlotAreaBorderThickness = new OxyThickness(1, 0, 0, 1);
            
            var r = byte.Parse("00");
            var g = byte.Parse("133");
            var b = byte.Parse("255");

            plot.DefaultColors = new List<OxyColor>
            {
                OxyColor.FromRgb(r, g, b)
            };
            returnPlotModel.plotModel = plot;
            returnPlotModel.dates = xDates;
            returnPlotModel.values = yValues;
            return returnPlotModel;
        }
    }
}
