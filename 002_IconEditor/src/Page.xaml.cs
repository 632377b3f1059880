/*
 * Turns annotation text from InputTextBox into shapes on TopCanvas, and turns the current shapes
 * back into text in OutputTextBox. ShowIcon_Click removes the old shapes and tokenizes the input
 * with a regex. ParseAnnotation then reads items and attributes with Peek, Next, Expect and the
 * recursive ReadValue. CreateShape converts each attribute through Get and the To* readers and
 * calls a shape's full constructor. Every syntax or value error surfaces as an exception whose
 * message goes to OutputTextBox. ListOfShapes is the state shared by the two buttons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using IconEditor.IconElements;

namespace IconEditor
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// The shapes now on TopCanvas, in input order; GetIcon_Click writes them in this order.
        /// </summary>
        List<BasicShape> ListOfShapes = new List<BasicShape>();

        public Page()
        {
            InitializeComponent();
        }

        private void ShowIcon_Click(object sender, RoutedEventArgs e)
        {
            // The previous shapes are removed first, so a second click replaces the canvas rather
            // than stacking on it.
            foreach (BasicShape Shape in ListOfShapes)
                this.TopCanvas.Children.Remove(Shape);

            string InputAnnotation = this.InputTextBox.Text;

            // Text that cannot be read leaves the canvas empty and tells why in the output box.
            try
            {
                // Every shape is built before any is added, so a failure partway through adds none
                // of them.
                ListOfShapes = ParseAnnotation(InputAnnotation);
                OutputTextBox.Text = "";
            }
            catch (Exception ex)
            {
                ListOfShapes = new List<BasicShape>();
                // Any exception, including one from a shape constructor, ends up here; the canvas
                // stays empty and the message shows.
                OutputTextBox.Text = ex.Message;
            }

            foreach (BasicShape Shape in ListOfShapes)
                this.TopCanvas.Children.Add(Shape);
        }

        /// <summary>
        /// Reads items such as Ellipse(visible=true, extent={{-10,-10},{10,10}}), separated by
        /// commas; items and attributes that these shapes do not hold are skipped. Extents are in
        /// icon units with the origin at the canvas centre; each shape maps them to canvas pixels
        /// itself.
        /// </summary>
        List<BasicShape> ParseAnnotation(string InputAnnotation)
        {
            List<BasicShape> list = new List<BasicShape>();
            Queue<string> tokens = new Queue<string>();
            // A token is a whole quoted string (so its spaces and commas stay inside), one
            // punctuation character, a run of other non-space characters, or a lone unclosed
            // quote. Whitespace between tokens is dropped: Text(textString="a, b") gives Text, (,
            // textString, =, "a, b" and ).
            foreach (Match token in Regex.Matches(InputAnnotation, "\"[^\"]*\"|[(){},=]|[^\\s(){},=\"]+|\""))
                tokens.Enqueue(token.Value);

            while (tokens.Count > 0)
            {
                // The item name is taken unchecked; the Expect that follows rejects input that is
                // not shaped like Name(.
                string item = Next(tokens);
                Expect(tokens, "(");
                Dictionary<string, object> attributes = new Dictionary<string, object>();
                // At the end of input Peek returns null, which is not ")", so the next Next throws
                // "ends too early".
                while (Peek(tokens) != ")")
                {
                    string name = Next(tokens);
                    Expect(tokens, "=");
                    // A repeated attribute name overwrites the earlier value.
                    attributes[name] = ReadValue(tokens);
                    // A comma straight before ")" is accepted: it is consumed here, and the loop
                    // then sees ")".
                    if (Peek(tokens) != ")")
                        Expect(tokens, ",");
                }
                // The closing ")" has been seen by Peek, so it is dropped without checking.
                tokens.Dequeue();
                BasicShape shape = CreateShape(item, attributes);
                // Unknown items are skipped, but they must still be well formed.
                if (shape != null)
                    list.Add(shape);
                // Items need a comma between them; a comma after the last item is accepted.
                if (tokens.Count > 0)
                    Expect(tokens, ",");
            }
            return list;
        }

        static string Peek(Queue<string> tokens)
        {
            // Returning null at the end lets callers compare without checking the count first.
            return tokens.Count > 0 ? tokens.Peek() : null;
        }

        static string Next(Queue<string> tokens)
        {
            if (tokens.Count == 0)
                throw new FormatException("The annotation ends too early.");
            return tokens.Dequeue();
        }

        static void Expect(Queue<string> tokens, string expected)
        {
            string token = Next(tokens);
            // For example, "Ellipse visible" gives "Expected '(' but found 'visible'."
            if (token != expected)
                throw new FormatException("Expected '" + expected + "' but found '" + token + "'.");
        }

        /// <summary>
        /// A value is one token, or a {...} list of values.
        /// </summary>
        static object ReadValue(Queue<string> tokens)
        {
            string token = Next(tokens);
            if (token != "{")
            {
                // Punctuation tokens are single characters, so this substring test rejects exactly
                // those six. A lone quote passes and is rejected later by ToText.
                if ("(){},=".Contains(token))
                    throw new FormatException("Found '" + token + "' where a value belongs.");
                return token;
            }
            // Lists nest, so extent becomes a list of two lists of strings.
            List<object> values = new List<object>();
            while (Peek(tokens) != "}")
            {
                values.Add(ReadValue(tokens));
                if (Peek(tokens) != "}")
                    Expect(tokens, ",");
            }
            tokens.Dequeue();
            return values;
        }

        /// <summary>
        /// Each item becomes its shape through the full constructor; an attribute left out keeps
        /// the value that the shape's field starts with. Returns null for other items.
        /// </summary>
        static BasicShape CreateShape(string item, Dictionary<string, object> attributes)
        {
            // The name is checked before any attribute is converted, so a bad value inside an
            // unknown item does not fail the parse.
            if (item != "Ellipse" && item != "Rectangle" && item != "Text")
                return null;
            bool visible = Get(attributes, "visible", true, ToBool);
            Color lineColor = Get(attributes, "lineColor", Color.FromArgb(0, 0, 0, 0), ToColor);
            Color fillColor = Get(attributes, "fillColor", Color.FromArgb(0, 0, 0, 0), ToColor);
            LinePattern pattern = Get(attributes, "pattern", LinePattern.Solid, ToEnum<LinePattern>);
            FillPattern fillPattern = Get(attributes, "fillPattern", FillPattern.None, ToEnum<FillPattern>);
            double lineThickness = Get(attributes, "lineThickness", 0.25, ToNumber);
            // A missing extent stays all zeros, which gives a zero-size shape at Canvas (200,200).
            double[,] extent = Get(attributes, "extent", new double[2, 2], ToExtent);

            if (item == "Ellipse")
                return new MoEllipse(visible, lineColor, fillColor, pattern, fillPattern, lineThickness, extent);
            if (item == "Rectangle")
                return new MoRectangle(visible, lineColor, fillColor, pattern, fillPattern, lineThickness,
                                       Get(attributes, "borderPattern", BorderPattern.None, ToEnum<BorderPattern>),
                                       extent, Get(attributes, "radius", 0.0, ToNumber));
            return new MoText(visible, lineColor, fillColor, pattern, fillPattern, lineThickness, extent,
                              Get(attributes, "textString", "", ToText),
                              Get(attributes, "fontSize", 12.0, ToNumber),
                              Get(attributes, "fontName", "GenericFont", ToText),
                              Get(attributes, "textStyle", TextStyle.None, ToEnum<TextStyle>));
        }

        /// <summary>
        /// A missing attribute gives the start value. A cast or parse failure in read becomes a
        /// FormatException naming the attribute, e.g. lineThickness={1} gives "The value of
        /// lineThickness cannot be read."
        /// </summary>
        static T Get<T>(Dictionary<string, object> attributes, string name, T start, Func<object, T> read)
        {
            object value;
            if (!attributes.TryGetValue(name, out value))
                return start;
            try
            {
                return read(value);
            }
            catch (Exception)
            {
                throw new FormatException("The value of " + name + " cannot be read.");
            }
        }

        static bool ToBool(object value)
        {
            // Only the exact lowercase words are accepted; a list value fails the cast, and Get
            // reports it.
            if ((string)value != "true" && (string)value != "false")
                throw new FormatException();
            return (string)value == "true";
        }

        static double ToNumber(object value)
        {
            // Invariant culture means "0.5" and "1e2" read as 0.5 and 100 on any machine.
            return double.Parse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// {r,g,b}, each 0 to 255.
        /// </summary>
        static Color ToColor(object value)
        {
            List<object> rgb = (List<object>)value;
            if (rgb.Count != 3)
                throw new FormatException();
            // byte.Parse rejects values above 255 or below 0 with an exception that Get turns into
            // a message; FromRgb makes the colour opaque.
            return Color.FromRgb(byte.Parse((string)rgb[0], CultureInfo.InvariantCulture),
                                 byte.Parse((string)rgb[1], CultureInfo.InvariantCulture),
                                 byte.Parse((string)rgb[2], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// {{x1,y1},{x2,y2}}.
        /// </summary>
        static double[,] ToExtent(object value)
        {
            List<object> corners = (List<object>)value;
            double[,] extent = new double[2, 2];
            if (corners.Count != 2)
                throw new FormatException();
            // Each corner must be a two-element list: {{1,2},{3}} fails the count check.
            for (int i = 0; i < 2; i++)
            {
                List<object> corner = (List<object>)corners[i];
                if (corner.Count != 2)
                    throw new FormatException();
                extent[i, 0] = ToNumber(corner[0]);
                extent[i, 1] = ToNumber(corner[1]);
            }
            return extent;
        }

        /// <summary>
        /// Type.Member, with a member that BasicShape.cs declares.
        /// </summary>
        static T ToEnum<T>(object value)
        {
            // "LinePattern.Solid" gives Solid. Both "Solid" and "FillPattern.Solid" given for
            // pattern are rejected, and so are numeric names, because IsDefined matches declared
            // names only.
            string[] parts = ((string)value).Split('.');
            if (parts.Length != 2 || parts[0] != typeof(T).Name || !Enum.IsDefined(typeof(T), parts[1]))
                throw new FormatException();
            return (T)Enum.Parse(typeof(T), parts[1]);
        }

        /// <summary>
        /// A string in double quotes.
        /// </summary>
        static string ToText(object value)
        {
            string text = (string)value;
            // The tokenizer makes a token that starts with a quote either a full quoted string or
            // a lone quote, so dropping the first and last characters leaves the text: "OK" with
            // its quotes gives OK.
            if (text.Length < 2 || text[0] != '"')
                throw new FormatException();
            return text.Substring(1, text.Length - 2);
        }

        private void GetIcon_Click(object sender, RoutedEventArgs e)
        {
            // Annotations are joined in list order, a comma and a line break between two.
            string EntryAnnotation = string.Join("," + Environment.NewLine, ListOfShapes.Select(Shape => Shape.GetAnnotation()));

            OutputTextBox.Text = EntryAnnotation;

        }
    }
}
