/*
 * Keeps an EXIF orientation code from 1 to 8 in step with a rotation of 0, 90, 180 or 270 degrees
 * and a mirror flag. Setting Orientation derives rotation and mirror from the code; setting
 * Rotation or Mirror derives the code back. A new instance starts at code 1, with no rotation and
 * no mirror.
 */
using System;

namespace BraviVia.MediaTag {
    public class ImageOrientation {
        private int m_Orientation;
        private int m_Rotation;
        private bool m_Mirror;

        public ImageOrientation()
            : base() {
            m_Orientation = 1;
            __FromOrientation();
        }

        public void Rotate(int val) {
            Rotation += val;
        }
        public void RotateCW() {
            Rotation += 90;
        }
        public void RotateCCW() {
            Rotation -= 90;
        }
        public void MirrorH() {
            // Unlike MirrorV, this toggles Mirror and also adds a half turn.
            Mirror = !Mirror;
            this.Rotate(180);
        }
        public void MirrorV() {
            Mirror = !Mirror;
        }

        public int Rotation {
            get {
                return m_Rotation;
            }
            set {
                // Rounds to the nearest quarter turn and wraps into 0..270. E.g. 100 gives
                // floor(145/90) = 1, so 90. -90 gives floor(-0.5) = -1, and -1 % 4 = -1 becomes 3,
                // so 270. 400 gives 4 % 4 = 0, so 0.
                int quarters = (int)Math.Floor((value + 45) / 90.0) % 4;
                m_Rotation = (quarters < 0 ? quarters + 4 : quarters) * 90;
                __ToOrientation();
            }
        }

        public bool Mirror {
            get {
                return m_Mirror;
            }
            set {
                m_Mirror = value;
                __ToOrientation();
            }
        }

        public int Orientation {
            get {
                return m_Orientation;
            }
            set {
                // A code outside 1..8 is stored but leaves rotation and mirror as they were.
                m_Orientation = value;
                __FromOrientation();
            }
        }

        private void __ToOrientation() {
            switch (m_Rotation) {
                case 0:
                    m_Orientation = m_Mirror ? 2 : 1;
                    break;
                case 90:
                    // These pairs are the inverse of __FromOrientation: mirrored 90 is 5 and plain
                    // 90 is 8, and 270 gives 7 or 6.
                    m_Orientation = (m_Mirror) ? 5 : 8;
                    break;
                case 180:
                    m_Orientation = m_Mirror ? 4 : 3;
                    break;
                case 270:
                    m_Orientation = (m_Mirror) ? 7 : 6;
                    break;
            }
        }

        private void __FromOrientation() {
            switch (m_Orientation) {
                case 1:
                    m_Rotation = 0;
                    m_Mirror = false;
                    break;
                case 2:
                    m_Rotation = 0;
                    m_Mirror = true;
                    break;
                case 3:
                    m_Rotation = 180;
                    m_Mirror = false;
                    break;
                case 4:
                    m_Rotation = 180;
                    m_Mirror = true;
                    break;
                case 5:
                    m_Rotation = 90;
                    m_Mirror = true;
                    break;
                case 6:
                    m_Rotation = 270;
                    m_Mirror = false;
                    break;
                case 7:
                    m_Rotation = 270;
                    m_Mirror = true;
                    break;
                case 8:
                    m_Rotation = 90;
                    m_Mirror = false;
                    break;
            }
        }
    }
}
