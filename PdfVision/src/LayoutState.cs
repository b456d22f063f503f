/*
 * Holds a layout's lists and scalar settings, and deep-copies them from another state. The
 * constructor creates fifteen empty ArrayLists and sets the scalars to starting values. CopyFrom
 * then clears each list and refills it with newly built elements that hold the other state's
 * values, so later edits to one state's entries do not show in the other. CopyFrom casts every
 * list element to a fixed type (Measure, Segment, PageNumberEntry, SpanInfo or float), so an
 * element of any other type makes it throw InvalidCastException.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class LayoutState
{

    // member fields
    public ArrayList Points;
    /// <summary>
    /// Going by CopyFrom's casts, Strokes, Labels and Patches hold Segment elements, Nodes holds
    /// PageNumberEntry, Spans holds SpanInfo and Weights holds boxed floats; the other lists hold
    /// Measure.
    /// </summary>
    public ArrayList Strokes;
    public ArrayList Labels;
    public ArrayList Patches;
    public ArrayList Lines;
    public ArrayList Markers;
    public ArrayList Arrows;
    public ArrayList Ticks;
    public ArrayList Glyphs;
    public ArrayList Borders;
    public ArrayList Weights;
    public ArrayList Ropes;
    public ArrayList Traces;
    public ArrayList Nodes;
    public ArrayList Spans;

    public int Mode, Phase, Revision;
    public float Rate;
    public float Scale, OffsetX, OffsetY;
    public int Cursor;
    public int Anchor;
    /// <summary>
    /// Spacing is not set in the constructor, so it starts at 0.
    /// </summary>
    public float Spacing, Tilt;
    public bool Visible, Editable, Locked, Selected;
    public bool Paused, Closed;
    public int Target, Capacity, Layer;
    public float Angle, Padding;
    /// <summary>
    /// Owner starts as null. CopyFrom assigns n's Owner directly, instead of building a new
    /// TextBuilder as it does for node text.
    /// </summary>
    public TextBuilder Owner;
    public int Index;
    public float Width, Height;
    public int Focus;

    /// <summary>
    /// No list is left null, so CopyFrom can call Clear and Count on two states made here without
    /// checks.
    /// </summary>
    public LayoutState()
    {
        Points = new ArrayList();
        Strokes = new ArrayList();
        Labels = new ArrayList();
        Patches = new ArrayList();
        Lines = new ArrayList();
        Markers = new ArrayList();
        Arrows = new ArrayList();
        Ticks = new ArrayList();
        Glyphs = new ArrayList();
        Borders = new ArrayList();
        Weights = new ArrayList();
        Ropes = new ArrayList();
        Traces = new ArrayList();
        Nodes = new ArrayList();
        Spans = new ArrayList();

        Cursor = 0;
        Scale = 1.0f;
        OffsetX = 0.0f;
        OffsetY = 0.0f;
        Anchor = 0;
        Mode = 0;
        Phase = 0;
        Tilt = 0.0f;
        Visible = true;
        Editable = true;
        Locked = true;
        Selected = false;
        Layer = 1;
        Angle = 0.0f;
        Capacity = 2;
        Width = 0.0f;
        Height = 0.0f;
        // Focus and Target start at -1. The other integers start at 0, except Layer at 1 and
        // Capacity at 2.
        Focus = -1;
        Padding = 0.0f;
        Revision = 0;
        Rate = 0.0f;
        Paused = false;
        Closed = false;
        Target = -1;
        Index = 0;
    }
    // copy function
    //防止两对象操作的是同一个对象
    public void CopyFrom(LayoutState n)
    {
        // Each list is cleared before its copy loop, so entries it held before are dropped. The
        // list ends with as many elements as the matching list of n, in the same order.
        Points.Clear();
        for (int i = 0; i < n.Points.Count; i++)
            Points.Add(new Measure(((Measure)(n.Points[i])).Scale, ((Measure)(n.Points[i])).Width, ((Measure)(n.Points[i])).Height));
        // Each Segment is rebuilt by passing seven of its fields to the constructor; a field not
        // passed here is not carried into the copy.
        Strokes.Clear();
        for (int i = 0; i < n.Strokes.Count; i++)
            Strokes.Add(new Segment(((Segment)(n.Strokes[i])).bse, ((Segment)(n.Strokes[i])).bsk, ((Segment)(n.Strokes[i])).bsf, ((Segment)(n.Strokes[i])).bsg, ((Segment)(n.Strokes[i])).bsh, ((Segment)(n.Strokes[i])).bsi, ((Segment)(n.Strokes[i])).bsj));
        Labels.Clear();
        for (int i = 0; i < n.Labels.Count; i++)
            Labels.Add(new Segment(((Segment)(n.Labels[i])).bse, ((Segment)(n.Labels[i])).bsk, ((Segment)(n.Labels[i])).bsf, ((Segment)(n.Labels[i])).bsg, ((Segment)(n.Labels[i])).bsh, ((Segment)(n.Labels[i])).bsi, ((Segment)(n.Labels[i])).bsj));
        Patches.Clear();
        for (int i = 0; i < n.Patches.Count; i++)
            Patches.Add(new Segment(((Segment)(n.Patches[i])).bse, ((Segment)(n.Patches[i])).bsk, ((Segment)(n.Patches[i])).bsf, ((Segment)(n.Patches[i])).bsg, ((Segment)(n.Patches[i])).bsh, ((Segment)(n.Patches[i])).bsi, ((Segment)(n.Patches[i])).bsj));
        Lines.Clear();
        for (int i = 0; i < n.Lines.Count; i++)
            Lines.Add(new Measure(((Measure)(n.Lines[i])).Scale, ((Measure)(n.Lines[i])).Width, ((Measure)(n.Lines[i])).Height));
        Markers.Clear();
        for (int i = 0; i < n.Markers.Count; i++)
            Markers.Add(new Measure(((Measure)(n.Markers[i])).Scale, ((Measure)(n.Markers[i])).Width, ((Measure)(n.Markers[i])).Height));
        Arrows.Clear();
        for (int i = 0; i < n.Arrows.Count; i++)
            Arrows.Add(new Measure(((Measure)(n.Arrows[i])).Scale, ((Measure)(n.Arrows[i])).Width, ((Measure)(n.Arrows[i])).Height));
        Ticks.Clear();
        for (int i = 0; i < n.Ticks.Count; i++)
            Ticks.Add(new Measure(((Measure)(n.Ticks[i])).Scale, ((Measure)(n.Ticks[i])).Width, ((Measure)(n.Ticks[i])).Height));
        Glyphs.Clear();
        for (int i = 0; i < n.Glyphs.Count; i++)
            Glyphs.Add(new Measure(((Measure)(n.Glyphs[i])).Scale, ((Measure)(n.Glyphs[i])).Width, ((Measure)(n.Glyphs[i])).Height));
        Borders.Clear();
        for (int i = 0; i < n.Borders.Count; i++)
            Borders.Add(new Measure(((Measure)(n.Borders[i])).Scale, ((Measure)(n.Borders[i])).Width, ((Measure)(n.Borders[i])).Height));
        Ropes.Clear();
        for (int i = 0; i < n.Ropes.Count; i++)
            Ropes.Add(new Measure(((Measure)(n.Ropes[i])).Scale, ((Measure)(n.Ropes[i])).Width, ((Measure)(n.Ropes[i])).Height));
        Traces.Clear();
        for (int i = 0; i < n.Traces.Count; i++)
            Traces.Add(new Measure(((Measure)(n.Traces[i])).Scale, ((Measure)(n.Traces[i])).Width, ((Measure)(n.Traces[i])).Height));
        Nodes.Clear();
        for (int i = 0; i < n.Nodes.Count; i++)
        {
            // The source text goes first into a new TextBuilder and from there into the entry's
            // own text, after that text is cleared. The five numeric fields are then assigned one
            // by one.
            PageNumberEntry entry = new PageNumberEntry();
            TextBuilder text = new TextBuilder();
            entry.text.Clear();  //clear
            text.AppendBuffer(((PageNumberEntry)(n.Nodes[i])).text);  //addall
            entry.text.AppendBuffer(text);
            entry.scale = ((PageNumberEntry)(n.Nodes[i])).scale;
            entry.width = ((PageNumberEntry)(n.Nodes[i])).width;
            entry.height = ((PageNumberEntry)(n.Nodes[i])).height;
            entry.shift = ((PageNumberEntry)(n.Nodes[i])).shift;
            entry.index = ((PageNumberEntry)(n.Nodes[i])).index;
            Nodes.Add(entry);
        }
        Spans.Clear();
        for (int i = 0; i < n.Spans.Count; i++)
            Spans.Add(new SpanInfo(((SpanInfo)(n.Spans[i])).nk, ((SpanInfo)(n.Spans[i])).nl, ((SpanInfo)(n.Spans[i])).nm, ((SpanInfo)(n.Spans[i])).nn, ((SpanInfo)(n.Spans[i])).no, ((SpanInfo)(n.Spans[i])).np, ((SpanInfo)(n.Spans[i])).nq, ((SpanInfo)(n.Spans[i])).nr, ((SpanInfo)(n.Spans[i])).ns));
        // Each weight is unboxed to float and added back, so a weight stored as another numeric
        // type, such as a double, throws InvalidCastException.
        Weights.Clear();
        for (int i = 0; i < n.Weights.Count; i++)
            Weights.Add(((float)n.Weights[i]));

        // The scalar settings follow the lists as plain assignments, so the copy holds n's values
        // as they are at the moment of the call.
        Scale = n.Scale;
        OffsetX = n.OffsetX;
        OffsetY = n.OffsetY;
        Cursor = n.Cursor;
        Anchor = n.Anchor;
        Mode = n.Mode;
        Phase = n.Phase;
        Spacing = n.Spacing;
        Tilt = n.Tilt;
        Visible = n.Visible;
        Editable = n.Editable;
        Locked = n.Locked;
        Selected = n.Selected;

        Layer = n.Layer;

        Angle = n.Angle;
        Padding = n.Padding;
        Owner = n.Owner;
        Width = n.Width;
        Height = n.Height;
        Focus = n.Focus;
        Revision = n.Revision;
        Rate = n.Rate;
        Paused = n.Paused;
        Closed = n.Closed;
        Target = n.Target;
        Index = n.Index;
    }
}
