/*
 * Maps device error codes to a localized message, a severity condition and up to two suggested
 * responses, and turns the codes reported in AppData.Instance.errorData.code_list into rows for
 * display. The lookup table lives in a static field that stays null until NotifyLanguageChanged
 * builds it, so that call must come before any of the three properties is enumerated. DisplayText
 * yields one colored row per reported code. FirstResponse and SecondResponse group the reported
 * codes by identical response text, so each distinct response appears once, prefixed by the codes
 * it applies to. Resource strings are read only when the table is built, so new texts need another
 * NotifyLanguageChanged call.
 */
using MiriTo.Common.BusinessObjects;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using MiriTo.Resources;
using MiriTo.UI;
using MiriTo.Shell.Helpers;

namespace MiriTo.Shell.BusinessObjects
{
    /// <summary>
    /// Has no instance state: everything it serves comes from the two static dictionaries, and both
    /// the table and the query results are rebuilt from them on demand.
    /// </summary>
    internal static class ErrorCheckInfo
    {
        /// <summary>
        /// One row of the lookup table. It is a value type, so a dictionary lookup hands back a
        /// copy and nothing read from the table can change it.
        /// </summary>
        private struct ErrorInfo
        {
            /// <summary>
            /// Selects the row color in DisplayText through the colors map, so every condition used
            /// in the table needs a key there.
            /// </summary>
            public ErrorCondition cond;
            /// <summary>
            /// Message shown next to the zero-padded code in DisplayText. Several codes share the
            /// same message, such as the atmospheric contamination text.
            /// </summary>
            public string text;
            /// <summary>
            /// Primary suggested action. An empty string keeps the code out of FirstResponse
            /// altogether, because that query drops null or empty texts before grouping.
            /// </summary>
            public string resp_first;
            /// <summary>
            /// Secondary suggested action, used only by SecondResponse. Empty string means the code
            /// contributes nothing there, as for the water-in-oil and moisture entries.
            /// </summary>
            public string resp_secong;
        }

        /// <summary>
        /// Color per severity condition. DisplayText indexes this directly, so a table entry whose
        /// condition has no key here makes enumeration throw KeyNotFoundException. GasCaution rows
        /// get Color.Empty rather than a named color, so only the other three conditions are marked
        /// by a distinct color.
        /// </summary>
        private static readonly Dictionary<ErrorCondition, Color> colors = new Dictionary<ErrorCondition, Color>() 
        {
            { ErrorCondition.GasCaution, Color.Empty },
            { ErrorCondition.GasWarning, Color.Orange },
            { ErrorCondition.HardwareCaution, Color.Yellow },
            { ErrorCondition.HardwareWarning, Color.Red }
        };

        /// <summary>
        /// Standard numeric format that zero-pads the enum's integer value to at least three
        /// digits: 7 becomes "007", 42 becomes "042", and 123 or 1234 stay unchanged. DisplayText
        /// and Codes both use it, so both lists show codes the same way.
        /// </summary>
        private const string format = "D3";

        /// <summary>
        /// Current lookup table. It is null until the first NotifyLanguageChanged call, and each
        /// later call swaps in a whole new dictionary instead of editing this one.
        /// </summary>
        private static Dictionary<ErrorCode, ErrorInfo> dict;

        /// <summary>
        /// Builds a fresh table, reading every Res string and running TimeZoneHelper.ReplaceEmail
        /// on the two texts that use it at the moment of the call. The texts therefore reflect
        /// whatever the resources return then, and nothing updates them afterwards. A reported code
        /// with no entry here is skipped by the two response lists, but it makes DisplayText throw
        /// if it passes that property's filter.
        /// </summary>
        private static Dictionary<ErrorCode, ErrorInfo> ReCreateDict()
        {
            // The collection initializer calls Add once per pair, so listing the same ErrorCode
            // twice would throw ArgumentException as soon as the table is built, not when it is
            // first read.
            return new Dictionary<ErrorCode, ErrorInfo>()
                {
                    { 
                        ErrorCode.H2_LOWER_T0, 
                        new ErrorInfo
                            { 
                                cond = ErrorCondition.HardwareWarning, 
                                text = Res.ErrorAtmosContamination,
                                resp_first = Res.ErrorRespFlushAndRetry, 
                                resp_secong = Res.ErrorRespSendForFeedback
                            } 
                    },
                    { 
                        ErrorCode.H2_UPPER_T0, 
                        new ErrorInfo
                            { 
                                cond = ErrorCondition.GasCaution, 
                                text = Res.ErrorAtmosContamination, 
                                resp_first = Res.ErrorRespFlushAndRetry, 
                                resp_secong = Res.ErrorRespSendForFeedback
                            } 
                    },
                    { 
                        ErrorCode.H2O_LOWER_T0, 
                        new ErrorInfo
                            { 
                                cond = ErrorCondition.GasCaution, 
                                text = Res.ErrorHumidityLow, 
                                resp_first = Res.ErrorRespFlushAndRetry, 
                                resp_secong = Res.ErrorRespSendForFeedback
                            } 
                    },
                    { 
                        ErrorCode.H2O_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorHumidityHigh, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.H2O_SAT, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorWaterInOil, 
                            resp_first = Res.ErrorRespAltMoist,
                            resp_secong = string.Empty
                        } 
                    },
                    { 
                        ErrorCode.CO2_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning,
                            text = Res.ErrorHardware, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.CO2_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback} },
                        {
                        ErrorCode.CO_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.CO_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.C2H4_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution,
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.C2H4_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution,
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.C2H6_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution,
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.C2H6_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution,
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.CH4_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution,
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.CH4_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.C2H2_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.C2H2_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.VAPOR_LOWER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.VAPOR_UPPER_T0, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorAtmosContamination, 
                            resp_first = Res.ErrorRespFlushAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.VAPOR_UPPER_T6, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorSampleContamination, 
                            resp_first = Res.ErrorRespFreshSample, 
                            resp_secong = TimeZoneHelper.ReplaceEmail(Res.ErrorRespSendAndFlush)
                        } 
                    },
                    { 
                        ErrorCode.PKI_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorAirBlockage, 
                            resp_first = Res.ErrorRespCheckGasConnect, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.PKI_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorAirBlockage,
                            resp_first = Res.ErrorRespCheckGasConnect,
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.PKRAW_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorAirBlockage, 
                            resp_first = Res.ErrorRespCheckGasConnect, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.PKRAW_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorAirBlockage, 
                            resp_first = Res.ErrorRespCheckGasConnect, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.FILTER_BLOCK, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareCaution,
                            text = Res.ErrorFilterBlockage,
                            resp_first = string.Empty,
                            resp_secong = string.Empty
                        } 
                    },
                    { 
                        ErrorCode.FILTER_UNKNOWN, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorAirBlockage, 
                            resp_first = Res.ErrorRespCheckGasConnect, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.FILTER_OVERUSED, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareCaution, 
                            text = Res.ErrorChangeFilters, 
                            resp_first = Res.ErrorRespChangeFilters, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.OILTEMP_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorOilToCold, 
                            resp_first = Res.ErrorRespWarmOil, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.TKI_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorCellTempToLow, 
                            resp_first = Res.ErrorRespWarmUnit, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.TKI_UPPER, 
                        new ErrorInfo
                        {
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorCellTempToHigh, 
                            resp_first = Res.ErrorRespMoveToCooler, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.TMI_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorMirrorTempToLow, 
                            resp_first = Res.ErrorRespMoveToWarmer, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.TMI_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorMirrorTempToHigh, 
                            resp_first = Res.ErrorRespMoveToCooler, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.TWU_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorCellTempToLow, 
                            resp_first = Res.ErrorRespMoveToWarmer, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.TWU_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorCellTempToHigh, 
                            resp_first = Res.ErrorRespMoveToCooler, 
                            resp_secong = Res.ErrorRespSendForFeedback} },
                        {
                        ErrorCode.IRLOOP_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorIRSource, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.IRLOOP_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorIRSource, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.CHPERR_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorChopper, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.CHPERR_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorChopper, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.SUPVOLT_LOWER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorVoltageToLow, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.SUPVOLT_UPPER, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorVoltageToHigh, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.SF6_STRONG, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasWarning, 
                            text = Res.ErrorInterferenceLow,
                            resp_first = Res.ErrorRespFreshSample, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.SF6_WEAK, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorInterferenceHigh, 
                            resp_first = Res.ErrorRespFreshSample, 
                            resp_secong = Res.ErrorRespSendForFeedback
                        } 
                    },
                    { 
                        ErrorCode.H2O_GOOD, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.GasCaution, 
                            text = Res.ErrorMoisture, 
                            resp_first = Res.ErrorRespAltMoist,
                            resp_secong = string.Empty
                        } 
                    },
                    { 
                        ErrorCode.MIC_STUCK, 
                        new ErrorInfo
                        { 
                            cond = ErrorCondition.HardwareWarning, 
                            text = Res.ErrorMicStuck, 
                            resp_first = Res.ErrorRespRebootAndRetry, 
                            resp_secong = TimeZoneHelper.ReplaceEmail(Res.ErrorRespContactToResolve)
                        } 
                    }
                };
        }

        /// <summary>
        /// Entry point that both initializes and refreshes the table. It must run at least once
        /// before DisplayText, FirstResponse or SecondResponse is enumerated, and again after each
        /// language change so the cached texts follow the new resources.
        /// </summary>
        public static void NotifyLanguageChanged()
        {
            // Replaces the reference in a single assignment, so a query that is already
            // enumerating keeps whatever table it read, while later reads of the field get the new
            // one.
            dict = ReCreateDict();
        }

        /// <summary>
        /// One row per reported code for the error list. The query is deferred, so code_list and
        /// dict are read when the caller enumerates the result, not when the property is read, and
        /// each enumeration runs the query again.
        /// </summary>
        public static IEnumerable<TextListItem> DisplayText
        {
            get 
            {
                // Drops FILTER_BLOCK, any code whose integer value is 100 or more, and ambient
                // codes, then sorts by enum value. Duplicates in code_list are not removed and
                // give repeated rows. Each row is a two-cell text array plus the condition color:
                // a remaining code with value 5 and a hardware warning condition gives ["005", its
                // message] in red.
                return from code in AppData.Instance.errorData.code_list.Where(c => c != ErrorCode.FILTER_BLOCK && ((int)c) < 100 && !ErrorData.IsAmbient(c))
                       orderby code
                       select new { code, ei = dict[code] } into b
                       select new TextListItem { Text = new string[] { ((int)b.code).ToString(format), b.ei.text }, Color = colors[b.ei.cond] };
            }
        }

        /// <summary>
        /// Distinct primary responses for the reported non-ambient codes, each as [comma-joined
        /// codes, response text]. Unlike DisplayText this list applies neither the under-100 limit
        /// nor the FILTER_BLOCK exclusion. FILTER_BLOCK still never shows up here, because its
        /// first response is empty.
        /// </summary>
        public static IEnumerable<string[]> FirstResponse
        {
            get 
            {
                // Deferred filter, so the Contains call below walks code_list again for every
                // dictionary entry it tests.
                var codes = AppData.Instance.errorData.code_list.Where(x=> !ErrorData.IsAmbient(x));
                // Walks the table rather than code_list. Each code therefore appears at most once
                // even if it is reported twice, and reported codes without an entry are skipped
                // silently. The sort by code, fixed by ToArray, makes every group's code list
                // below come out in ascending order.
                var temp = (from x in dict
                            where !string.IsNullOrEmpty(x.Value.resp_first) && codes.Contains(x.Key)
                            orderby x.Key
                            select x).ToArray();
                // Groups by exact string equality on the response text, so entries that resolve to
                // the same text merge even if they come from different resources. With TKI_UPPER
                // and TMI_UPPER reported, both carry ErrorRespMoveToCooler, so they give one row
                // of both padded codes and that text. Every group holds at least one code, so
                // Codes always gets a non-empty array.
                return (from s in (from x in temp
                                   select x.Value.resp_first).Distinct().ToArray()
                        select new { s, c = (from y in temp where y.Value.resp_first == s select y.Key).ToArray() }
                   into b
                   select new string[] {Codes(b.c), b.s }
                );
            }
        }

        /// <summary>
        /// Same grouping as FirstResponse, applied to the secondary response. Entries with an empty
        /// second text, such as H2O_SAT, H2O_GOOD and FILTER_BLOCK, never appear here.
        /// </summary>
        public static IEnumerable<string[]> SecondResponse
        {
            get 
            {
                // Deferred like the filter in FirstResponse, so it is evaluated once for each
                // table entry checked by the Contains below.
                var codes = AppData.Instance.errorData.code_list.Where(x => !ErrorData.IsAmbient(x));
                // Keeps reported entries that have a second response and sorts them by code before
                // grouping. Most entries share ErrorRespSendForFeedback, so in practice that text
                // usually collects most of the reported codes into one row.
                var temp = (from x in dict
                            where !string.IsNullOrEmpty(x.Value.resp_secong) && codes.Contains(x.Key)
                            orderby x.Key
                            select x).ToArray();
                // One row per distinct second-response text. The two texts built with ReplaceEmail
                // stand apart from the shared feedback text unless they resolve to the same
                // string.
                return (from s in (from x in temp
                                   select x.Value.resp_secong).Distinct().ToArray()
                        select new { s, c = (from y in temp where y.Value.resp_secong == s select y.Key).ToArray() }
                   into b
                   select new string[] {Codes(b.c), b.s }
                );
            }
        }

        /// <summary>
        /// Joins the codes as zero-padded numbers separated by commas with no spaces: values 7, 42
        /// and 130 give "007,042,130". The list must not be empty, because codes[0] is read
        /// unconditionally and an empty list throws ArgumentOutOfRangeException. Arrays implement
        /// IList, so the grouped ErrorCode arrays are passed straight in.
        /// </summary>
        private static string Codes(IList<ErrorCode> codes)
        {
            StringBuilder b = new StringBuilder();
            // Writes the first code without a separator, so the loop below can put a comma before
            // each later code and the result never starts or ends with one.
            b.Append(((int)codes[0]).ToString(format));
            for (int i = 1; i < codes.Count; i++)
            {
                // A single-code list skips this loop entirely and yields just that padded number,
                // such as "042".
                b.AppendFormat(",{0}", ((int)codes[i]).ToString(format));
            }
            return b.ToString();
        }
    }
}
