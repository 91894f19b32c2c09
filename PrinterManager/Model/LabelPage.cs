/*
 * Builds, stores and reloads the page layout for a sheet of labels: paper name, unit, output
 * device, label size, rows and columns with their spacing, margins, label count, print resolution
 * and printable area. The numeric constructor fills one of thirteen fixed presets picked by mode,
 * then derives Sum, Px and AreaSize from those numbers. The other two constructors set up a single
 * custom label and skip that derivation, and the Size constructor also writes two static
 * boundaries on XmlDocumentHelper. SaveToXML and LoadFromXml write and read one child element
 * under a given XML node, using the element-name constants, and LoadFromXml recomputes Px rather
 * than reading it.
 */
using System;
using System.Drawing;

namespace PrinterManager.Model
{
    /// <summary>
    /// 标签页
    /// </summary>
    public class LabelPage
    {
        #region Constants
        /// <summary>
        /// XML element names shared by SaveToXML and LoadFromXml; both look values up by these same
        /// strings, so renaming one stops older files from loading that value.
        /// </summary>
        const string entryLabelPage = "LabelPage";
        const string entryName = "Name";
        const string entryUnit = "Unit";
        const string entryOutputDevice = "OutputDevice";
        const string entryWidth = "Width";
        const string entryHeight = "Height";
        const string entryRows = "Rows";
        const string entryRowSpacing = "RowSpacing";
        const string entryColumns = "Columns";
        const string entryColumnSpacing = "ColumnSpacing";
        const string entryLeftMargin = "LeftMargin";
        const string entryRightMargin = "RightMargin";
        const string entryUpperMargin = "UpperMargin";
        const string entryLowerMargin = "LowerMargin";
        const string entrySum = "Sum";
        const string entryPx = "Px";
        const string entryAreaSize = "AreaSize";
        const string entryLabelShape = "LabelShape";
        const string entryLabelWidth = "LabelWidth";
        const string entryLabelHeight = "LabelHeight";
        #endregion

        /// <summary>
        /// Horizontal gap between neighbouring labels in a row; the AreaSize formula adds it once
        /// per column and then takes one back off.
        /// </summary>
        public decimal ColumnSpacing;

        /// <summary>
        /// Leaves every number at zero and every string null until LoadFromXml or the caller fills
        /// them.
        /// </summary>
        public LabelPage() { }

        #region Constructor
        /// <summary>
        /// mode 0 to 2 are the DeviceType values and 3 to 12 are plain integers, each loading one
        /// fixed preset; the numbers are treated as millimetres by the Px and AreaSize steps that
        /// follow, whatever unit is passed.
        /// </summary>
        public LabelPage(int mode, string unit = "mm")
        {
            switch (mode)
            {
                // For this preset the height part of AreaSize is 3.8+4.17+(10.46+5.71)*10-5.71 =
                // 163.96 mm, or 1936 dots once multiplied by Px and cast to int.
                case (int)DeviceType.COM:
                    this.Name = "ZC5";
                    this.Width = 4.43m;
                    this.Height = 10.46m;
                    this.Rows = 10;
                    this.RowSpacing = 5.71m;
                    this.Columns = 12;
                    this.ColumnSpacing = 0.66m;
                    this.LeftMargin = 9.75m;
                    this.RightMargin = 9.69m;
                    this.UpperMargin = 3.8m;
                    this.LowerMargin = 4.17m;
                    break;

                // 17 columns × 8 rows; width 10.1+10.32+(2.76+0.72)*17-0.72 = 78.86 mm.
                case (int)DeviceType.LPT:

                    // ZS 3.5
                    this.Name = "ZS3.5";
                    this.Width = 2.76m;
                    this.Height = 10.36m;
                    this.Columns = 17;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.72m;
                    this.RowSpacing = 6.85m;
                    this.LeftMargin = 10.1m;
                    this.RightMargin = 10.32m;
                    this.UpperMargin = 8.3m;
                    this.LowerMargin = 8.53m;
                    break;

                case (int)DeviceType.DRV:
                    // ZS 5
                    this.Name = "ZS5";
                    this.Width = 4.46m;
                    this.Height = 10.36m;
                    this.Columns = 12;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.72m;
                    this.RowSpacing = 6.84m;
                    this.LeftMargin = 8.87m;
                    this.RightMargin = 8.87m;
                    this.UpperMargin = 8.3m;
                    this.LowerMargin = 8.53m;
                    break;
                // Modes 3 to 6 share the 8-row layout of modes 1 and 2 with margins of 8.3 and
                // 8.53, changing only label width, column count and side margins.
                case 3:
                    // ZS 6
                    this.Name = "ZS6";
                    this.Width = 5.46m;
                    this.Height = 10.37m;
                    this.Columns = 10;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.71m;
                    this.RowSpacing = 6.86m;
                    this.LeftMargin = 9.2m;
                    this.RightMargin = 9.07m;
                    this.UpperMargin = 8.3m;
                    this.LowerMargin = 8.53m;
                    break;
                case 4:
                    // ZS 8
                    this.Name = "ZS8";
                    this.Width = 7.46m;
                    this.Height = 10.36m;
                    this.Columns = 7;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.72m;
                    this.RowSpacing = 6.85m;
                    this.LeftMargin = 11.6m;
                    this.RightMargin = 11.37m;
                    this.UpperMargin = 8.3m;
                    this.LowerMargin = 8.53m;
                    break;
                case 5:
                    // ZS 10
                    this.Name = "ZS10";
                    this.Width = 9.46m;
                    this.Height = 10.36m;
                    this.Columns = 6;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.72m;
                    this.RowSpacing = 6.85m;
                    this.LeftMargin = 9.47m;
                    this.RightMargin = 9.47m;
                    this.UpperMargin = 8.3m;
                    this.LowerMargin = 8.53m;
                    break;
                case 6:
                    // ZS 12
                    this.Name = "ZS12";
                    this.Width = 11.46m;
                    this.Height = 10.36m;
                    this.Columns = 5;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.72m;
                    this.RowSpacing = 6.85m;
                    this.LeftMargin = 9.57m;
                    this.RightMargin = 9.57m;
                    this.UpperMargin = 8.3m;
                    this.LowerMargin = 8.53m;
                    break;

                // Modes 7 to 12 use 4.6-high labels with 11.28 row spacing and much larger top and
                // bottom margins than the earlier presets.
                case 7:
                    // ZSF 3.5
                    this.Name = "ZSF3.5";
                    this.Width = 2.9m;
                    this.Height = 4.6m;
                    this.Columns = 17;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.575m;
                    this.RowSpacing = 11.28m;
                    this.LeftMargin = 10.3m;
                    this.RightMargin = 10.25m;
                    this.UpperMargin = 15.71m;
                    this.LowerMargin = 15.71m;
                    break;
                case 8:
                    // ZSF 5
                    this.Name = "ZSF5";
                    this.Width = 4.6m;
                    this.Height = 4.6m;
                    this.Columns = 12;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.56m;
                    this.RowSpacing = 11.28m;
                    this.LeftMargin = 9;
                    this.RightMargin = 8.8m;
                    this.UpperMargin = 15.71m;
                    this.LowerMargin = 15.71m;
                    break;
                case 9:
                    // ZSF 6
                    this.Name = "ZSF6";
                    this.Width = 5.6m;
                    this.Height = 4.6m;
                    this.Columns = 10;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.56m;
                    this.RowSpacing = 11.28m;
                    this.LeftMargin = 9.2m;
                    this.RightMargin = 9m;
                    this.UpperMargin = 15.71m;
                    this.LowerMargin = 15.71m;
                    break;
                case 10:
                    // ZSF 8
                    this.Name = "ZSF8";
                    this.Width = 7.6m;
                    this.Height = 4.6m;
                    this.Columns = 7;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.56m;
                    this.RowSpacing = 11.28m;
                    this.LeftMargin = 11.5m;
                    this.RightMargin = 11.3m;
                    this.UpperMargin = 15.66m;
                    this.LowerMargin = 15.71m;
                    break;
                case 11:
                    // ZSF 10
                    this.Name = "ZSF10";
                    this.Width = 9.6m;
                    this.Height = 4.6m;
                    this.Columns = 6;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.56m;
                    this.RowSpacing = 11.28m;
                    this.LeftMargin = 10;
                    this.RightMargin = 9.4m;
                    this.UpperMargin = 15.66m;
                    this.LowerMargin = 15.71m;
                    break;
                case 12:
                    // ZSF 12
                    this.Name = "ZSF12";
                    this.Width = 11.6m;
                    this.Height = 4.6m;
                    this.Columns = 5;
                    this.Rows = 8;
                    this.ColumnSpacing = 0.56m;
                    this.RowSpacing = 11.28m;
                    this.LeftMargin = 9.7m;
                    this.RightMargin = 9.5m;
                    this.UpperMargin = 15.66m;
                    this.LowerMargin = 15.71m;
                    break;
                // Any other mode leaves every size at zero and Name null, so Sum comes out 0 and
                // AreaSize 0×0 because every term of the formula is zero.
                default:
                    break;
            }

            // The unit is only stored; no preset value is rescaled for it.
            this.Unit = unit;
            // The same output device is set for every mode, including an unknown one.
            this.OutputDevice = "PPT-00AH";

            // Label count per page, e.g. 10 × 12 = 120 for mode 0 and 17 × 8 = 136 for mode 1.
            this.Sum = this.Rows * this.Columns;
            // Px is dots per millimetre at 300 dpi, because 300 dots per 25.4 mm equals 300/25.4,
            // about 11.811.
            this.Px = 300m / 25.4m;
            // The area spans both margins plus every label and the gaps between them, with one gap
            // taken off because the last label has none. For the first preset the width is
            // 9.75+9.69+(4.43+0.66)*12-0.66 = 79.86 mm, or 943 dots once cast to int.
            this.AreaSize = new Size((int)((LeftMargin + RightMargin + (Width + ColumnSpacing) * Columns - ColumnSpacing) * Px), (int)((UpperMargin + LowerMargin + (Height + RowSpacing) * Rows - RowSpacing) * Px));
        }
        //对于Java自定义大小打印设置
        public LabelPage(string unit)
        {
            // Sets up a single 4 × 3 label in LabelWidth and LabelHeight; Width, Height, Sum, Px
            // and AreaSize keep their defaults because none of the preset arithmetic runs here.
            this.Unit = unit;
            this.Note = 1m;
            // Stored as text equal to the name of the LabelShape.Rectangle member.
            this.Shape = "Rectangle";
            // The chained assignment sets both counts to 1, giving one label per page.
            this.Columns = this.Rows = 1;
            // All margins and gaps are zero, so the label fills the page from the corner.
            LowerMargin = UpperMargin = RightMargin = LeftMargin = ColumnSpacing = RowSpacing = 0m;
            LabelWidth = 4m;
            LabelHeight = 3m;
        }

        /// <summary>
        /// Takes the page size straight from a Size; rows, columns, margins and the derived values
        /// stay at their defaults.
        /// </summary>
        public LabelPage(Size size)
        {
            this.Unit = "Mm";
            this.Note = 1m;
            this.Shape = "Rectangle";
            // int to decimal is an exact implicit conversion, so the Size values are kept
            // unchanged.
            this.Width = size.Width;
            this.Height = size.Height;
            // These are static fields on XmlDocumentHelper, so each construction here changes them
            // for all other users; a width of 120 gives 10, and 100 gives 8.333… since the
            // division is decimal.
            XmlDocumentHelper.boundary_right = Width / 12;
            XmlDocumentHelper.boundary_lower = Height / 12;
        }


        #endregion

        #region Property
        /// <summary>
        /// 纸张名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 输出设备
        /// </summary>
        public string OutputDevice { get; set; }
        /// <summary>
        /// 纸张宽度
        /// </summary>
        public decimal Width { get; set; }
        /// <summary>
        /// 纸张高度
        /// </summary>
        public decimal Height { get; set; }
        /// <summary>
        /// 每页行数
        /// </summary>
        public int Rows { get; set; }
        /// <summary>
        /// 行间距
        /// </summary>
        public decimal RowSpacing { get; set; }
        /// <summary>
        /// 每页列数
        /// </summary>
        public int Columns { get; set; }
        /// <summary>
        /// 左边距
        /// </summary>
        public decimal LeftMargin { get; set; }
        /// <summary>
        /// 右边距
        /// </summary>
        public decimal RightMargin { get; set; }
        /// <summary>
        /// 上边距
        /// </summary>
        public decimal UpperMargin { get; set; }
        /// <summary>
        /// 下边距
        /// </summary>
        public decimal LowerMargin { get; set; }
        /// <summary>
        /// 明细项目
        /// </summary>
        public int Sum { get; set; }
        /// <summary>
        /// 分辨率
        /// </summary>
        public decimal Px { get; set; }
        /// <summary>
        /// 打印区域大小
        /// </summary>
        public Size AreaSize { get; set; }

        /// <summary>
        /// 标签宽度
        /// </summary>
        public decimal LabelWidth { get; set; }

        /// <summary>
        /// 标签长度
        /// </summary>
        public decimal LabelHeight { get; set; }

        /// <summary>
        /// 兑换比例
        /// </summary>
        public decimal Note { get; set; }

        /// <summary>
        /// 标签的形状
        /// </summary>
        public string Shape { get; set; }
        #endregion
        #region IXmlSerializable 成员
        /// <summary>
        /// 保存路径
        /// </summary>
        /// <param name="root"></param>
        public void SaveToXML(System.Xml.XmlElement root)
        {
            // The new element comes from root's owning document and is attached only after every
            // child is added, so a failure midway leaves root unchanged.
            System.Xml.XmlElement labelPage = root.OwnerDocument.CreateElement(entryLabelPage);
            XmlDocumentHelper.AddXmlElement(labelPage, entryName, Name);
            XmlDocumentHelper.AddXmlElement(labelPage, entryUnit, Unit);
            XmlDocumentHelper.AddXmlElement(labelPage, entryOutputDevice, OutputDevice);
            XmlDocumentHelper.AddXmlElement(labelPage, entryWidth, Width);
            XmlDocumentHelper.AddXmlElement(labelPage, entryHeight, Height);
            XmlDocumentHelper.AddXmlElement(labelPage, entryRows, Rows);
            XmlDocumentHelper.AddXmlElement(labelPage, entryRowSpacing, RowSpacing);
            XmlDocumentHelper.AddXmlElement(labelPage, entryColumns, Columns);
            XmlDocumentHelper.AddXmlElement(labelPage, entryColumnSpacing, ColumnSpacing);
            XmlDocumentHelper.AddXmlElement(labelPage, entryLeftMargin, LeftMargin);
            XmlDocumentHelper.AddXmlElement(labelPage, entryRightMargin, RightMargin);
            XmlDocumentHelper.AddXmlElement(labelPage, entryUpperMargin, UpperMargin);
            XmlDocumentHelper.AddXmlElement(labelPage, entryLowerMargin, LowerMargin);
            // Sum is written as stored, not recomputed from Rows and Columns.
            XmlDocumentHelper.AddXmlElement(labelPage, entrySum, Sum);
            // AreaSize goes through the Size helper as one entry; Px has no entry and is rebuilt
            // on load.
            XmlDocumentHelper.AddSize2Xml(labelPage, entryAreaSize, AreaSize);
            root.AppendChild(labelPage);
        }
        /// <summary>
        /// 读取路径
        /// </summary>
        /// <param name="node"></param>
        public void LoadFromXml(System.Xml.XmlNode node)
        {
            // The path ./LabelPage matches only a direct child, so pass the same element that was
            // given to SaveToXML as root.
            System.Xml.XmlNode labelPage = node.SelectSingleNode(string.Format("./{0}", entryLabelPage));
            // When no such child exists the method returns with the object unchanged and raises no
            // error.
            if (labelPage != null)
            {
                this.Name = XmlDocumentHelper.ReadXmlElement(labelPage, entryName);
                this.Unit = XmlDocumentHelper.ReadXmlElement(labelPage, entryUnit);
                this.OutputDevice = XmlDocumentHelper.ReadXmlElement(labelPage, entryOutputDevice);
                // Convert.ToDecimal on a string parses with the current culture and gives 0 for a
                // null string.
                this.Width = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryWidth));
                this.Height = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryHeight));
                // ToInt16 throws OverflowException for values outside -32768 to 32767; the result
                // is widened into the int property.
                this.Rows = Convert.ToInt16(XmlDocumentHelper.ReadXmlElement(labelPage, entryRows));
                this.RowSpacing = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryRowSpacing));
                this.Columns = Convert.ToInt16(XmlDocumentHelper.ReadXmlElement(labelPage, entryColumns));
                this.ColumnSpacing = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryColumnSpacing));
                this.LeftMargin = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryLeftMargin));
                this.RightMargin = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryRightMargin));
                this.UpperMargin = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryUpperMargin));
                this.LowerMargin = Convert.ToDecimal(XmlDocumentHelper.ReadXmlElement(labelPage, entryLowerMargin));
                // Sum is taken from the file as written, not derived from the Rows and Columns
                // just read.
                this.Sum = Convert.ToInt16(XmlDocumentHelper.ReadXmlElement(labelPage, entrySum));
                // Px was never saved, so it is set to the same 300 dpi figure the preset
                // constructor uses.
                this.Px = 300m / 25.4m;
                this.AreaSize = XmlDocumentHelper.ReadSize4Xml(labelPage, entryAreaSize);
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds only a printer name.
    /// </summary>
    public class PrinterSetting
    {
        public string Name { get; set; }
    }
}
