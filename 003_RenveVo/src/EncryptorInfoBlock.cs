/*
 * Holds an encryptor's settings (algorithm name, key size, password and salt) plus a product
 * label, as a plain object that XmlSerializer can write and read. The root element is named by the
 * XmlRoot attribute. The four settings become child elements, and the product label is written as
 * an attribute on the root.
 */
using System.Windows.Forms;
using System.IO.Ports;
using System.Xml;
using System.Xml.Serialization;

namespace RenveVo
{
    [XmlRootAttribute(ElementName = "PRIVIVANEncryptorExport")]
    public class EncryptorInfoBlock
    {
        #region Private Fields
        int keySize;
        string algorithmName;
        string salt;
        string password;
        string productName;
        #endregion



        #region Properties
        [XmlElement("KeySize")]
        public int KeySize
        {
            get { return keySize; }
            set { keySize = value; }
        }
        [XmlElement("AlgorithmName")]
        public string AlgorithmName
        {
            get { return algorithmName; }
            set { algorithmName = value; }
        }
        [XmlElement("Password")]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        [XmlElement("Salt")]
        public string Salt
        {
            get { return salt; }
            set { salt = value; }
        }
        [XmlAttribute("Product")]
        public string ProductName
        {
            get { return productName; }
            set { productName = value; }
        }
        #endregion



        #region Constructors
        /// <summary>
        /// Sets the four settings only; productName stays null until ProductName is assigned, so an
        /// export built with this constructor alone has no Product value.
        /// </summary>
        public EncryptorInfoBlock(string algorithmName, int keysize, string password, string salt)
        {
            this.keySize = keysize;
            this.algorithmName = algorithmName;
            this.password = password;
            this.salt = salt;
        }

        /// <summary>
        /// Parameterless constructor for deserialization, which fills the fields afterwards through
        /// the property setters.
        /// </summary>
        protected EncryptorInfoBlock() { }
        #endregion

    }
}
