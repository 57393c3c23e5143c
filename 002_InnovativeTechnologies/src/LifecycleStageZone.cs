/*
 * Pairs a lifecycle stage with a zone color, keeping the color both as one Color value and as
 * separate opacity, red, green and blue bytes. The constructors that take a stage build a new
 * LifecycleStage from its name, start and end moments, so later edits to the caller's object do
 * not reach the zone. Each setter changes one field only: assigning ZoneColor leaves the bytes as
 * they were, and assigning a byte does not rebuild ZoneColor, so the two forms agree only as a
 * constructor left them.
 */
using GameModelLib;
using System.Drawing;

namespace InnovativeTechnologies
{
    public class LifecycleStageZone
    {
        private LifecycleStage _lcStage;
        private Color _color;
        private byte _opacity;
        private byte _red;
        private byte _green;
        private byte _blue;

        #region Class properties
        public LifecycleStage Stage
        {
            set
            {
                _lcStage = value;
            }
            get
            {
                return _lcStage;
            }
        }
        //зона может быть либо с конкретным цветом
        public Color ZoneColor
        {
            set
            {
                _color = value;
            }
            get
            {
                return _color;
            }
        }
        //либо с определением цвета из конкретных составляющих его байтов: прозрачности, красного, зелёного и синего
        public byte Opacity
        {
            set
            {
                _opacity = value;
            }
            get
            {
                return _opacity;
            }
        }
        public byte Red
        {
            set
            {
                _red = value;
            }
            get
            {
                return _red;
            }
        }
        public byte Green
        {
            set
            {
                _green = value;
            }
            get
            {
                return _green;
            }
        }
        public byte Blue
        {
            set
            {
                _blue = value;
            }
            get
            {
                return _blue;
            }
        }
        #endregion //Class properties

        #region Constructors
        public LifecycleStageZone()
        {
            // Default zone: a fresh stage and a fully transparent color with opacity zero.
            _lcStage = new LifecycleStage();
            _color = Color.Transparent;
            _opacity = 0;
            _red = 0;
            _green = 0;
            _blue = 0;
        }
        public LifecycleStageZone(LifecycleStage lcStage, Color color)
        {
            // Copies the stage rather than keeping the reference; a null lcStage throws
            // NullReferenceException here.
            _lcStage = new LifecycleStage(lcStage.Name, lcStage.StartMoment, lcStage.EndMoment);
            _color = color;
            // The bytes are read back from the color, so Color.Red gives opacity 255, red 255,
            // green 0 and blue 0.
            _opacity = color.A;
            _red = color.R;
            _green = color.G;
            _blue = color.B;
        }
        public LifecycleStageZone(LifecycleStage lcStage, byte red, byte green, byte blue)
        {
            _lcStage = new LifecycleStage(lcStage.Name, lcStage.StartMoment, lcStage.EndMoment);
            // Opacity is fixed at 255 because the three-byte Color.FromArgb always yields an
            // opaque color: red 10, green 20, blue 30 gives ARGB 255, 10, 20, 30.
            _opacity = 255;
            _red = red;
            _green = green;
            _blue = blue;
            _color = Color.FromArgb(red, green, blue);
        }
        public LifecycleStageZone(LifecycleStage lcStage, byte opacity, byte red, byte green, byte blue)
        {
            _lcStage = new LifecycleStage(lcStage.Name, lcStage.StartMoment, lcStage.EndMoment);
            _opacity = opacity;
            _red = red;
            _green = green;
            _blue = blue;
            // Opacity becomes the alpha channel, so 128 gives a half-transparent zone color.
            _color = Color.FromArgb(opacity, red, green, blue);
        }
        #endregion //Constructors
    }
}
