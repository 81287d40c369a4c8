/*
 * Holds process-wide mutable settings: the last used address and port per device family, the
 * connection channel, language, theme and version text, plus axis ranges and position limits in
 * millimetres and inches. NodeIndex pairs a drawn field shape with its parent and child indices
 * and optional sensor data. Any code can read or overwrite these statics, so a change is seen by
 * every later reader.
 */
using AnticollisionDataModel.Models;
using GallaVik.Enum;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using WEnumerations;

namespace GallaVik.GlobalVariables
{
    public static class ImperialGlobalVar
    {
        public static string LastRDIp { get; set; } = "192.168.1.2";
        public static string LastNAVIp { get; set; } = "192.168.1.2";
        public static string LastACIp { get; set; } = "192.168.1.2";
        public static string LastROD100Ip { get; set; } = "192.168.60.101";
        public static string LastROD300Ip { get; set; } = "192.168.60.101";
        public static string LastROD500Ip { get; set; } = "192.168.60.101";

        /// <summary>
        /// Ports are kept as text and not checked here, so callers must parse and validate them
        /// before connecting.
        /// </summary>
        public static string LastRDPort { get; set; } = "3050";
        public static string LastNAVPort { get; set; } = "3050";
        public static string LastACPort { get; set; } = "3050";
        public static string LastROD100Port { get; set; } = "3050";
        public static string LastROD300Port { get; set; } = "3050";
        public static string LastRod500Port { get; set; } = "3050";

        public static string ConnectedDeviceTypeForErrorLogReport { get; set; }

        public static string SelectedLanguage { get; set; }

        public static string AppVersion { get; set; }

        public static ChannelTypeEnum ChannelType { get; set; } = ChannelTypeEnum.Ethernet;

        public static ThemesEnum CurrentTheme { get; set; }
        /// <summary>
        /// The axis ranges are lopsided: X runs from -28000 to 500 and Y from -500 to 28000, so the
        /// range mostly covers negative X and positive Y.
        /// </summary>
        public static double XMinRange = -28000.0;
        public static double XMaxRange = 500.0;
        public static double YMinRange = -500.0;
        public static double YMaxRange = 28000.0;

        //Position && Surface 

        public static double MaxXPosition = 25000.0;

        public static double MaxYPosition = 25000.0;

        public static double MinXPosition = -25000.0;

        public static double MinYPosition = -25000.0;

        //Position && Surface Inch

        public static double MaxXPositionInch = 984.25197;

        /// <summary>
        /// The inch limits are the millimetre limits divided by 25.4: 25000 / 25.4 = 984.25197.
        /// </summary>
        public static double MaxYPositionInch = 984.25197;

        public static double MinXPositionInch = -984.25197;

        public static double MinYPositionInch = -984.25197;

    }

    public class NodeIndex
    {
        public int ParentNodeIndex { get; set; }
        public int ChildNodeIndex { get; set; }
        public int FieldType { get; set; }
        public PathGeometry Shape { get; set; }

        public List<int> SensorPoints { get; set; }

        public object ParentNode { get; set; }

        public IList<ChildNode> ChildNodes { get; set; }

        /// <summary>
        /// This constructor leaves SensorPoints, ParentNode and ChildNodes null, so readers must
        /// check them before use.
        /// </summary>
        public NodeIndex(int parentNodeIndex, int childNodeIndex, int fieldType, PathGeometry shape)
        {
            this.ParentNodeIndex = parentNodeIndex;
            this.ChildNodeIndex = childNodeIndex;
            this.FieldType = fieldType;
            this.Shape = shape;
        }

        /// <summary>
        /// Stores the given references as they are, so the caller keeps sharing the same list and
        /// node objects.
        /// </summary>
        public NodeIndex(int parentNodeIndex, int childNodeIndex, int fieldType, PathGeometry shape, object parentNode, IList<ChildNode> childNodes, List<int> sensorPoints = null)
        {
            this.ParentNodeIndex = parentNodeIndex;
            this.ChildNodeIndex = childNodeIndex;
            this.FieldType = fieldType;
            this.Shape = shape;
            this.ParentNode = parentNode;
            this.ChildNodes = childNodes;
            this.SensorPoints = sensorPoints;
        }
    }
}
