/*
 * Plain holder of material name, block size and shade; Empty is one shared static instance with
 * every field null.
 */
namespace SylaNex.ThreeM.Model.threeM {

    public class Material {
        public string Name {
            get;
            set;
        }

        public string BlockSize {
            get;
            set;
        }

        public string Shade {
            get;
            set;
        }

        public static readonly Material Empty = new Material();
    }
}
