using System.Collections.Generic;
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
        /// Shapes currently on the canvas; ShowIcon_Click removes these before replacing the list,
        /// so it must always match what was added.
        /// </summary>
        List<BasicShape> ListOfShapes = new List<BasicShape>();

        public Page()
        {
            InitializeComponent();
        }

        private void ShowIcon_Click(object sender, RoutedEventArgs e)
        {
            // Remove the previous shapes first, otherwise each click would stack a new set on top
            // of the old one.
            foreach (BasicShape Shape in ListOfShapes)
                this.TopCanvas.Children.Remove(Shape);

            string InputAnnotation = this.InputTextBlock.Text;

            // The input text is passed in but the parsed list is always the same fixed set of
            // shapes.
            ListOfShapes = ParseAnnotation(InputAnnotation);

            foreach (BasicShape Shape in ListOfShapes)
                this.TopCanvas.Children.Add(Shape);
        }

        List<BasicShape> ParseAnnotation(string InputAnnotation)
        {
            List<BasicShape> list = new List<BasicShape>();


            // Extents are in icon units with the origin at the canvas centre; each shape maps them
            // to canvas pixels itself.
            list.Add(new MoEllipse(true, Colors.Black,
                                       Color.FromArgb(255, 255, 127, 127),
                                       LinePattern.Solid, FillPattern.None, 0.25,
                                       new double[,] { { 56.05, -19.86 }, { 106.9, 0.8964 } })
                    );


            list.Add(new MoEllipse(true, Colors.Black,
                                       Color.FromArgb(255, 255, 127, 127),
                                       LinePattern.Solid, FillPattern.None, 0.25,
                                       new double[,] { { -94.8, -15.43 }, { -24.89, 15.22 } })
                    );
            list.Add(new MoEllipse(true, Colors.Black,
                                       Color.FromArgb(255, 255, 127, 127),
                                       LinePattern.Solid, FillPattern.None, 0.25,
                                       new double[,] { { -35.55, -18.83 }, { 64.45, 22.0 } })
                    );
            list.Add(new MoText(true, Color.FromArgb( 255, 0, 0, 255), 
                                      Color.FromArgb( 255, 0, 0, 255), 
                                      LinePattern.Solid, FillPattern.Solid, 0.25,
                                      new double[,] { { -99.71, -84.51 }, { 100.2, -44.46 } },
                                      "%name", 12.0, "GenericFont", TextStyle.None)
            );
            return list;
        }

        private void GetIcon_Click(object sender, RoutedEventArgs e)
        {
            string EntryAnnotation = "";

            // Annotations are joined in list order, and each one ends with a comma, so the result
            // ends with a trailing comma.
            foreach (BasicShape Shape in ListOfShapes)
                EntryAnnotation += Shape.GetAnnotation();

            OutputTextBox.Text = EntryAnnotation;

        }
    }
}
