/*
 * Builds a fixed toolbox of measurement-sheet element templates and exposes it with a display name
 * and two icon arrays. The constructor fills eight categories in a set order, all marked opened.
 * Each category holds template elements whose Id is sId.Empty and whose name and description come
 * from resource strings. Each template is wrapped in a ToolDataItem together with its name and a
 * ToolType value cast to int. The finished list goes into the inherited mToolDataRoot. The icon
 * arrays and the type list are static and shared by every instance, while each constructor call
 * builds its own tree of fresh template objects.
 */
using System.Collections.Generic;
using System.Drawing;
using App.Properties;
using MeasurementChannelElement = RaceCon.Model.MeasurementElements.MeasurementChannelElement;
using MeasurementGaugeElement = RaceCon.Model.MeasurementElements.MeasurementGaugeElement;
using MeasurementHorizBargraphElement = RaceCon.Model.MeasurementElements.MeasurementHorizBargraphElement;
using MeasurementNumericElement = RaceCon.Model.MeasurementElements.MeasurementNumericElement;
using MeasurementTempElement = RaceCon.Model.MeasurementElements.MeasurementTempElement;
using MeasurementVertBargraphElement = RaceCon.Model.MeasurementElements.MeasurementVertBargraphElement;
using MeasurementZGChartElement = RaceCon.Model.MeasurementElements.MeasurementZGChartElement;
using MeasurementKnobElement = RaceCon.Model.MeasurementElements.MeasurementKnobElement;
using MeasurementNumericUpDownElement = RaceCon.Model.MeasurementElements.MeasurementNumericUpDownElement;
using MeasurementButtonElement = RaceCon.Model.MeasurementElements.MeasurementButtonElement;
using MeasurementContainerElement = RaceCon.Model.MeasurementElements.MeasurementContainerElement;
using MeasurementBitElement = RaceCon.Model.MeasurementElements.MeasurementBitElement;
using MeasurementCharsContainer = RaceCon.Model.MeasurementElements.MeasurementCharsContainer;
using MeasurementImageElement = RaceCon.Model.MeasurementElements.MeasurementImageElement;
using MeasurementContainerListElement = RaceCon.Model.MeasurementElements.MeasurementContainerListElement;
using MeasurementLabelElement = RaceCon.Model.MeasurementElements.MeasurementLabelElement;
using MeasurementStringElement = RaceCon.Model.MeasurementElements.MeasurementStringElement;
using sId = RaceCon.Model.sId;
using Properties = global::App.Properties;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Toolbox provider offering measurement-sheet elements grouped into opened categories; each
    /// element is a template with an empty Id.
    /// </summary>
    public sealed class MeasurementElementTBProvider : ToolDataProvider
    {
        /// <summary>
        /// All work happens here, so a provider is complete once constructed. mToolDataRoot is
        /// assigned only after the last category is filled, so the root never points at a partly
        /// built list.
        /// </summary>
        public MeasurementElementTBProvider()
        {
            // Categories keep the order in which they are added to this list: gauges, numeric
            // indicators, knobs, characteristics, diagnostics, common, charts, controls. Only the
            // items inside each category are sorted.
            var toolDataCategories = new List<ToolDataCategory>();
            // Only this first category gets its list assigned here; the later ones rely on
            // ToolDataCategory supplying its own ToolDataItems list.
            var toolDataCategory = new ToolDataCategory( Properties.Resources.strCatGauges, false )
            {
                ToolDataItems = new List<ToolDataItem>(),
                Opened = true
            };
            // The category goes into the outer list before its items are added. Because the list
            // holds a reference to it, the items added below still appear in the final tree.
            toolDataCategories.Add( toolDataCategory );

            // The object initializer runs after the constructor, so Id is overwritten with
            // sId.Empty on every template. The resource name passed to the constructor is read
            // back through Name to label the ToolDataItem.
            var toolElement1 = new MeasurementGaugeElement( Properties.Resources.strMuVCircularGauge ) { Id = sId.Empty, Description = Properties.Resources.strCircularGaugeDesc };
            // ToolDataItem takes the template element, the label shown in the toolbox and the tool
            // type as a plain int. The enum is cast so the item itself holds no ToolType.
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement1, toolElement1.Name, ( int ) ToolType.Gauge1 ) );
            var toolElement2 = new MeasurementHorizBargraphElement( Properties.Resources.strMuVHorzGauge ) { Id = sId.Empty, Description = Properties.Resources.strHorzBarGraphDesc };
            // List.Sort uses ToolDataItem's default comparison, so the displayed order within a
            // category follows that comparison rather than the order of the Add calls.
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement2, toolElement2.Name, ( int ) ToolType.Gauge2 ) );
            // Sorting after each add leaves the final order the same as one sort at the end; only
            // the last Sort per category matters.
            toolDataCategory.ToolDataItems.Sort();
            var toolElement3 = new MeasurementVertBargraphElement( Properties.Resources.strMuVVertGauge ) { Id = sId.Empty, Description = Properties.Resources.strVertBarGraphDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement3, toolElement3.Name, ( int )ToolType.Gauge3 ) );
            toolDataCategory.ToolDataItems.Sort();
            // The temperature gauge is the fourth and last gauge template, which closes the gauges
            // category at four items.
            var toolElement4 = new MeasurementTempElement( Properties.Resources.strMuVTempGauge ) { Id = sId.Empty, Description = Properties.Resources.strTempGaugeDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement4, toolElement4.Name, ( int ) ToolType.Gauge4 ) );
            toolDataCategory.ToolDataItems.Sort();

            // The variable is reused for the next category. The previous category is still
            // reachable through toolDataCategories, so nothing already added is lost.
            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatNumericIndicators, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            var toolElement5 = new MeasurementNumericElement( Properties.Resources.strMuVNumGauge ) { Id = sId.Empty, Description = Properties.Resources.strNumericGaugeDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement5, toolElement5.Name, ( int ) ToolType.Gauge5 ) );
            toolDataCategory.ToolDataItems.Sort();
            // The channel element is listed among the numeric indicators under the
            // measurement-label resource name and uses ToolType.MueLabel2, not a gauge type.
            var toolElement6 = new MeasurementChannelElement( Properties.Resources.strMuVMeasLabel ) { Id = sId.Empty, Description = Properties.Resources.strMeasLabelDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement6, toolElement6.Name, ( int ) ToolType.MueLabel2 ) );
            toolDataCategory.ToolDataItems.Sort();

            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatKnobs, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            // The knob category holds a single template, so the Sort after it leaves the list
            // unchanged.
            var toolElement7 = new MeasurementKnobElement( Properties.Resources.strMuVKnob ) { Id = sId.Empty, Description = Properties.Resources.strCharKnobDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement7, toolElement7.Name, ( int ) ToolType.MuvKnob ) );
            toolDataCategory.ToolDataItems.Sort();

            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatCharacteristics, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            // The container is added without a Sort. The single Sort after the string template
            // orders all three characteristic items together.
            var toolElementContainer = new MeasurementCharsContainer( Properties.Resources.strCharContainerName ) { Id = sId.Empty, Description = Properties.Resources.strCharContainerDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElementContainer, toolElementContainer.Name, ( int ) ToolType.Chars ) );
            // The value and string templates share ToolType.MuvValue, so the tool type alone does
            // not tell them apart.
            var toolElementChar = new MeasurementNumericUpDownElement( Properties.Resources.strMuVValue, false ) { Id = sId.Empty, Description = Properties.Resources.strCharValueDesc };
            // The extra false argument is passed through to the MeasurementNumericUpDownElement
            // constructor unchanged; only Id and Description are set here afterwards.
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElementChar, toolElementChar.Name, ( int ) ToolType.MuvValue ) );
            var toolElementString = new MeasurementStringElement( Properties.Resources.strMuVString ) { Id = sId.Empty, Description = Properties.Resources.strCharStringDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElementString, toolElementString.Name, ( int ) ToolType.MuvValue ) );
            toolDataCategory.ToolDataItems.Sort();

            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatDiagnostics, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            // The diagnostics category holds one bit-element template under ToolType.BitValue.
            var toolElement10 = new MeasurementBitElement( Properties.Resources.strMuVBitLED ) { Id = sId.Empty, Description = Properties.Resources.strBitValueDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement10, toolElement10.Name, ( int ) ToolType.BitValue ) );
            toolDataCategory.ToolDataItems.Sort();

            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatCommon, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            // The common category collects four templates: container, measurement list, simple
            // text and image. They are sorted once, after the last of them is added.
            var toolElement11 = new MeasurementContainerElement( Properties.Resources.strMuVContainer ) { Id = sId.Empty, Description = Properties.Resources.strContainerDesc };
            // Container and measurement list also share one tool type, MueContainer2.
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement11, toolElement11.Name, ( int ) ToolType.MueContainer2 ) );
            var toolElement16 = new MeasurementContainerListElement( Properties.Resources.strMuVMeasList ) { Id = sId.Empty, Description = Properties.Resources.strMeasurementListDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement16, toolElement16.Name, ( int ) ToolType.MueContainer2 ) );
            // The simple text label uses ToolType.LabelContainer, which is a different type from
            // the MueLabel2 used by the channel element in the numeric indicators.
            var toolElement13 = new MeasurementLabelElement( Properties.Resources.strMuVSimpleText ) { Id = sId.Empty, Description = Properties.Resources.strSimpleTextDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement13, toolElement13.Name, ( int ) ToolType.LabelContainer ) );
            // The image template uses ToolType.Image and is the last item added to the common
            // category before its Sort.
            var toolElement17 = new MeasurementImageElement( Properties.Resources.strMuVImage ) {Id = sId.Empty, Description = Properties.Resources.strImageDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement17, toolElement17.Name, ( int )ToolType.Image ) );
            toolDataCategory.ToolDataItems.Sort();

            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatCharts, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            // The charts category offers one chart template under ToolType.ChartElement.
            var toolElement14 = new MeasurementZGChartElement( Properties.Resources.strMuvOsci ) { Id = sId.Empty, Description = Properties.Resources.strOsciDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement14, toolElement14.Name, ( int ) ToolType.ChartElement ) );
            toolDataCategory.ToolDataItems.Sort();

            toolDataCategory = new ToolDataCategory( Properties.Resources.strCatControls, false ) { Opened = true };
            toolDataCategories.Add( toolDataCategory );
            // The controls category offers one button template under ToolType.MacroBtn, with its
            // description taken from the macro-button resource.
            var toolElement15 = new MeasurementButtonElement( Properties.Resources.strMuVButton ) { Id = sId.Empty, Description = Properties.Resources.strMacroButtonDesc };
            toolDataCategory.ToolDataItems.Add( new ToolDataItem( toolElement15, toolElement15.Name, ( int ) ToolType.MacroBtn ) );
            toolDataCategory.ToolDataItems.Sort();

            // The finished category list is handed to the root as the same list object, so the
            // tree the toolbox reads is exactly what was built above.
            mToolDataRoot = new ToolDataRoot { ToolDataCategories = toolDataCategories };
        }

        /// <summary>
        /// Being expression-bodied, the property performs the resource lookup on each access
        /// instead of storing the name in the provider.
        /// </summary>
        public override string Name => Properties.Resources.strProviderMeasurementElements;

        /// <summary>
        /// Icon arrays are returned as the shared static instances; callers modifying them affect
        /// every provider.
        /// </summary>
        public override Image[] getSmallTypeIcons ()
        {
            // The static array itself is returned, not a copy. There is no bounds or null check,
            // so callers index it directly.
            return mSmallImages;
        }

        public override Image[] getLargeTypeIcons ()
        {
            // The same static array is returned on every call. It holds 19 entries, matching the
            // small array position by position.
            return mLargeImages;
        }

        /// <summary>
        /// Element types known to this provider, in no order tied to the icon arrays.
        /// </summary>
        private static readonly System.Type[ ] mTypes =
        {
            typeof( MeasurementGaugeElement ),
            typeof( MeasurementNumericElement ),
            typeof( MeasurementKnobElement ),
            typeof( MeasurementLabelElement ),
            typeof( MeasurementStringElement ),
            typeof( MeasurementChannelElement ),
            typeof( MeasurementNumericUpDownElement ),
            typeof( MeasurementButtonElement ),
            typeof( MeasurementTempElement ),
            typeof( MeasurementHorizBargraphElement ),
            typeof( MeasurementVertBargraphElement ),
            typeof( MeasurementZGChartElement ),
            typeof( MeasurementContainerElement ),
            typeof( MeasurementBitElement ),
            typeof( MeasurementCharsContainer ),
            typeof( MeasurementImageElement ),
            typeof( MeasurementContainerListElement )
        };

        /// <summary>
        /// Small icons; the large array lists matching images in the same positions, so both arrays
        /// must be kept in step when entries are added, removed or reordered.
        /// </summary>
        private static readonly Image[ ] mSmallImages =
        {
            Resources.fixme_16,
            Resources.gauge_16,
            Resources.horiz_bargraph_16,
            Resources.vert_bargraph_16, 
            Resources.temp_16, 
            Resources.numeric_indicator_16, 
            Resources.knob_16,
            Resources.chart_element_16x16,
            Resources.container_16x16,
            Resources.macro_button_16x16,
            Resources.muv_element_01_16x16,
            Resources.muv_element_02_16x16,
            Resources.fehlerbit_element_16x16,
            Resources.tab_fehlerstatus_16x16,
            Resources.LabelElement_16,
            Resources.characteristics_16x16,
            Resources.value_block_element_16x16,
            Resources.map_element_16x16,
            Resources.picture_16
        };

        /// <summary>
        /// Both arrays have 19 entries. Their first entries hold the placeholder images, and later
        /// positions pair a 16-pixel image with its large counterpart. Code that picks an icon by
        /// index gets matching pictures from either array only while the two lists stay aligned.
        /// </summary>
        private static readonly Image[ ] mLargeImages =
        {
            Resources.fixme_48,
            Resources.circular_gauge_48, 
            Resources.horizontal_bargraph_48,
            Resources.vertical_bargraph_48, 
            Resources.temperature_gauge_48, 
            Resources.numeric_indicator_48, 
            Resources.knob_48,
            Resources.chart_element,
            Resources.container,
            Resources.macro_button,
            Resources.muv_element_01,
            Resources.muv_element_02,
            Resources.fehlerbit_element,
            Resources.tab_fehlerstatus,
            Resources.LabelElement_48,
            Resources.characteristics,
            Resources.value_block_element,
            Resources.map_element,
            Resources.picture_48
        };
    }
}
