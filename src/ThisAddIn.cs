/*
 * Holds fixed metadata for the add-in and the string IDs of its commands, plus a ToUID extension
 * that wraps an ID string in a UID object. Every member is a getter that returns a constant, so
 * nothing here depends on call order or shared state.
 */
using System;
using ESRI.ArcGIS.esriSystem;

namespace HRT2
{
    /// <summary>
    /// Static, so its members can be used without an instance, and ToUID can be declared as an
    /// extension method.
    /// </summary>
    internal static class ThisAddIn
    {
        /// <summary>
        /// The metadata getters return the same literal on every call; changing one changes only
        /// what callers read, not how the add-in was registered.
        /// </summary>
        internal static string Name
        {
            get
            {
                return "HRT";
            }
        }

        internal static string AddInID
        {
            get
            {
                return "{27af019b-d557-4b2e-9c48-4038a21928db}";
            }
        }

        internal static string Company
        {
            get
            {
                return "Example Software";
            }
        }

        internal static string Version
        {
            get
            {
                return "2.0";
            }
        }

        internal static string Description
        {
            get
            {
                return "Type in a description for this Add-in.";
            }
        }

        internal static string Author
        {
            get
            {
                return "Alex M. Doe, Evan J. Moss, Dana K. Holt, Frank Lowe, Brian T. Roe, and Colin Vance";
            }
        }

        internal static string Date
        {
            get
            {
                return "7/11/2015";
            }
        }

        /// <summary>
        /// Builds a new UID object on each call and stores the string unchanged as its value, so a
        /// misspelled ID produces a UID that names no command.
        /// </summary>
        internal static UID ToUID(this string id)
        {
            UID uid = new UIDClass();
            uid.Value = id;
            return uid;
        }

        /// <summary>
        /// Useful place for refering to Ids in the class library adding code behind XML file
        /// </summary>
        internal class IDs
        {
            /// <summary>
            /// Each ID is a literal that ToUID passes through unchanged, so an edit here changes
            /// which command any UID built from it refers to.
            /// </summary>
            internal static string HRT
            {
                get
                {
                    return "Port_By_Winged_HRT2_HRT";
                }
            }
            internal static string  KernelEstimationButton
            {
                get
                {
                    return "KernelEstimation";
                }
            }
            internal static string MCPAnalysisMenuButton
            {
                get
                {
                    return "Winged_HRT2_MCPAnalysisMenuButton";
                }
            }
            /// <summary>
            /// The property name and the returned ID differ here and in several entries below, so
            /// look the ID up through this property rather than its text.
            /// </summary>
            internal static string CalculateTravelTimesandDistances
            {
                get
                {
                    return "Winged_HRT2_Calculate_Travel";
                }
            }
            internal static string RemoveDuplicateCoordinates
            {
                get
                {
                    return "Winged_Development_HRT2_RemoveDuplicateCoordinates";
                }
            }
            /// <summary>
            /// The property name does not resemble its ID string, so search by the property when
            /// tracing where this command is used.
            /// </summary>
            internal static string Mole
            {
                get
                {
                    return "Winged_HRT2_Display_Travel";
                }
            }
            internal static string aboutButton
            {
                get
                {
                    return "Winged_HRT2_Info";
                }
            }
            internal static string RemoveDuplicateTime2Fields
            {
                get
                {
                    return "Winged_Development_HRT2_RemoveDuplicateTime2Fields";
                }
            }
        }
    }
  
}
