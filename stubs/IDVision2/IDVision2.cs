/*
 * Stand-in for the IDware IDVision2 card printer SDK and its printer (a device), with the members
 * that IDVisionPrinterDriver calls. Each print is written as a job folder under the output folder
 * that the setting HKLM\Software\IDware\IDVision2 OutputDirectory names ("IDVision2" in the working
 * folder when unset): job.txt (kind, each variable and value, each image, the encoding type and
 * variables), layout.idl, encoding.mdd and each image as a PNG file. ShowPreview writes the job and
 * shows the card's fields and images in a window; Print returns true, Cancel or closing false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IDware.IDVision2.IIDVision2
{
    public enum EncodingType
    {
        DESFireEv1
    }

    public interface IIDVision2
    {
        bool ShowPreview(string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures);
        void Print(string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures);
    }

    public interface IIDVision2Encoding
    {
        void PrintAndEncode(string encoding, Dictionary<string, string> encodingVariables, EncodingType encodingType, string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures);
    }

    public static class IDVision2Factory
    {
        public static IIDVision2 GetIDVision2()
        {
            return new CardPrinterDevice();
        }
    }

    internal class CardPrinterDevice : IIDVision2, IIDVision2Encoding
    {
        private static int s_jobs;

        public bool ShowPreview(string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures)
        {
            string job = WriteJob("Preview", layout, variables, pictures, null, null, null);
            using (Form form = new Form { Text = "Card preview", Width = 480, Height = 360 })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
                foreach (KeyValuePair<string, string> v in variables)
                    panel.Controls.Add(new Label { AutoSize = true, Text = v.Key + ": " + v.Value });
                foreach (KeyValuePair<string, Bitmap> p in pictures)
                    panel.Controls.Add(new PictureBox { Image = p.Value, Width = 120, Height = 120, SizeMode = PictureBoxSizeMode.Zoom });
                Button print = new Button { Text = "Print", DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                panel.Controls.Add(print);
                panel.Controls.Add(cancel);
                form.Controls.Add(panel);
                form.AcceptButton = print;
                form.CancelButton = cancel;
                bool accepted = form.ShowDialog() == DialogResult.OK;
                File.AppendAllText(Path.Combine(job, "job.txt"), "preview: " + (accepted ? "accepted" : "cancelled") + "\n");
                return accepted;
            }
        }

        public void Print(string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures)
        {
            WriteJob("Print", layout, variables, pictures, null, null, null);
        }

        public void PrintAndEncode(string encoding, Dictionary<string, string> encodingVariables, EncodingType encodingType, string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures)
        {
            WriteJob("PrintAndEncode", layout, variables, pictures, encoding, encodingVariables, encodingType);
        }

        private static string WriteJob(string kind, string layout, Dictionary<string, string> variables, Dictionary<string, Bitmap> pictures,
            string encoding, Dictionary<string, string> encodingVariables, EncodingType? encodingType)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\IDware\IDVision2");
            string output = (string)key?.GetValue("OutputDirectory") ?? "IDVision2";
            string job = Path.Combine(output, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Interlocked.Increment(ref s_jobs) + "-" + kind);
            Directory.CreateDirectory(job);
            StringBuilder text = new StringBuilder("job: " + kind + "\n");
            File.WriteAllText(Path.Combine(job, "layout.idl"), layout);
            foreach (KeyValuePair<string, string> v in variables)
                text.Append("variable " + v.Key + " = " + v.Value + "\n");
            foreach (KeyValuePair<string, Bitmap> p in pictures)
            {
                p.Value.Save(Path.Combine(job, p.Key + ".png"), ImageFormat.Png);
                text.Append("image " + p.Key + " = " + p.Key + ".png (" + p.Value.Width + "x" + p.Value.Height + ")\n");
            }
            if (encoding != null)
            {
                File.WriteAllText(Path.Combine(job, "encoding.mdd"), encoding);
                text.Append("encoding type: " + encodingType + "\n");
                foreach (KeyValuePair<string, string> v in encodingVariables)
                    text.Append("encoding variable " + v.Key + " = " + v.Value + "\n");
            }
            File.WriteAllText(Path.Combine(job, "job.txt"), text.ToString());
            return job;
        }
    }
}
