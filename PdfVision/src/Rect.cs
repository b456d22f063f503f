using System;
using SautinSoft.PdfVision;

/// <summary>
/// Rectangle specified with double coordinates in Point dimension.
/// </summary>
internal struct Rect : System.IEquatable<Rect>
{
    /// <summary>
    /// Coordinates are stored in points; y grows downward, so the top edge is y and the bottom edge
    /// is y + height.
    /// </summary>
    double x, y, width, height;

    /// <summary>
    /// Initializes a new rectangle with the specified location and size.
    /// </summary>
    /// <param name="x"> The X coordinate of the upper-left corner of the rectangle. </param>
    /// <param name="y"> The Y coordinate of the upper-left corner of the rectangle. </param>
    /// <param name="width"> The width of the rectangle. </param>
    /// <param name="height"> The height of the rectangle. </param>
    public Rect(double x, double y, double width, double height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Initializes a new rectangle with the specified location and size in <paramref name="units"/>.
    /// </summary>
    /// <param name="x"> The X coordinate of the upper-left corner of the rectangle. </param>
    /// <param name="y"> The Y coordinate of the upper-left corner of the rectangle. </param>
    /// <param name="width"> The width of the rectangle. </param>
    /// <param name="height"> The height of the rectangle. </param>
    /// <param name="units">Units used to convert double values</param>
    public Rect(double x, double y, double width, double height, LengthUnit units)
    {
        this.x = LengthUnitConverter.ToPoint(x, units);
        this.y = LengthUnitConverter.ToPoint(y, units);
        this.width = LengthUnitConverter.ToPoint(width, units);
        this.height = LengthUnitConverter.ToPoint(height, units);
    }

    /// <summary>
    /// Gets the x-coordinate of the left edge.
    /// </summary>
    public double GetX()
    {
        return x;
    }

    /// <summary>
    /// Gets the x-coordinate of the right edge.
    /// </summary>
    public double GetRight()
    {
        // For example, x = 10 and width = 5 give a right edge of 15.
        return x + width;
    }

    /// <summary>
    /// Gets the y-coordinate of the top edge.
    /// </summary>
    public double GetY()
    {
        return y;
    }

    /// <summary>
    /// Gets the y-coordinate of the bottom edge.
    /// </summary>
    public double GetBottom()
    {
        // Because y is the top edge, the bottom is larger than y for a positive height.
        return y + height;
    }

    /// <summary>
    /// Gets the width of the rectangle.
    /// </summary>
    public double GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Gets the height of the rectangle.
    /// </summary>
    public double GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Gets the upper-left corner of the <see cref="Rect"/> structure.
    /// </summary>
    public PdfPoint ToPoint()
    {
        return new PdfPoint(x, y);
    }

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="other">An object to compare with this instance.</param>
    /// <returns>True if this instance is equal to value; otherwise, false.</returns>
    public bool Equals(Rect other)
    {
        // Shares the exact comparison of operator ==, so Equals and == always agree.
        return this == other;
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
        return obj is Rect d && Equals(d);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        // Reports the stored point values, not the units the rect was created with.
        return string.Format(StringTable.GetString(-485995428), GetX(), GetY(), GetWidth(), GetHeight());
    }

    /// <summary>
    /// Tests whether one <see cref="Rect"/> structure is equal to another.
    /// </summary>
    /// <param name="left">The first <see cref="Rect"/> to test.</param>
    /// <param name="right">The second <see cref="Rect"/> to test.</param>
    /// <returns>
    /// This operator returns true if two <see cref="Rect"/> structures have equal X,
    /// Y, Width and Height properties.
    /// </returns>
    public static bool operator ==(Rect left, Rect right)
    {
        // Exact double comparison with no tolerance: values that differ only by rounding after
        // unit conversion are unequal, and a NaN field makes a rect unequal to itself.
        return left.GetX() == right.GetX() && left.GetY() == right.GetY() &&
            left.GetWidth() == right.GetWidth() && left.GetHeight() == right.GetHeight();
    }

    /// <summary>
    /// Tests whether two <see cref="Rect"/> structures differ in location or size.
    /// </summary>
    /// <param name="left">The first <see cref="Rect"/> to test.</param>
    /// <param name="right">The second <see cref="Rect"/> to test.</param>
    /// <returns>
    /// This operator returns true if any of the X, Y, Width or Height properties of the
    /// two <see cref="Rect"/> structures are unequal; otherwise false.
    /// </returns>
    public static bool operator !=(Rect left, Rect right)
    {
        return !(left == right);
    }
}
