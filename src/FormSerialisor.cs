using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace FormSerialisation
{
    /// <summary>
    /// Saves and restores the values of a form's named text boxes, check boxes, radio buttons and
    /// numeric controls, at any depth, as one Control element per control with its name.
    /// </summary>
    public static class FormSerialisor
    {
        public static void Serialise(Control form, String fileName)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("FormState"));
            AddControls(document.DocumentElement, form.Controls);
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                document.Save(stream);
            }
        }

        private static void AddControls(XmlElement root, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                String value = null;
                if (control is TextBox)
                {
                    value = control.Text;
                }
                else if (control is CheckBox)
                {
                    value = ((CheckBox)control).Checked.ToString();
                }
                else if (control is RadioButton)
                {
                    value = ((RadioButton)control).Checked.ToString();
                }
                else if (control is NumericUpDown)
                {
                    value = ((NumericUpDown)control).Value.ToString(CultureInfo.InvariantCulture);
                }
                if (value != null && control.Name.Length > 0)
                {
                    XmlElement element = root.OwnerDocument.CreateElement("Control");
                    element.SetAttribute("Name", control.Name);
                    element.InnerText = value;
                    root.AppendChild(element);
                }
                AddControls(root, control.Controls);
            }
        }

        /// <summary>
        /// Sets each control the file names; controls it does not name keep their values. A missing
        /// or unreadable file throws.
        /// </summary>
        public static void Deserialise(Control form, String fileName)
        {
            XmlDocument document = new XmlDocument();
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                document.Load(stream);
            }
            // A second pass puts back values that the form's handlers moved during the first, such
            // as channel 2 to 4 frequencies shifted by a later channel 1 change while tracking.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("Control"))
                {
                    Control[] found = form.Controls.Find(element.GetAttribute("Name"), true);
                    if (found.Length == 0)
                    {
                        continue;
                    }
                    String value = element.InnerText;
                    if (found[0] is TextBox)
                    {
                        found[0].Text = value;
                    }
                    else if (found[0] is CheckBox)
                    {
                        ((CheckBox)found[0]).Checked = bool.Parse(value);
                    }
                    else if (found[0] is RadioButton)
                    {
                        ((RadioButton)found[0]).Checked = bool.Parse(value);
                    }
                    else if (found[0] is NumericUpDown)
                    {
                        ((NumericUpDown)found[0]).Value = decimal.Parse(value, CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
