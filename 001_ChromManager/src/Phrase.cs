/*
 * Holds a named phrase text that is saved after its base data and loaded back in the same order.
 * The Name and DefinedPhrase setters ignore equal values; otherwise they notify the owning list
 * and mark the phrase modified.
 */
using System;

namespace ChromManager
{
    [Serializable]
    public class Phrase : MBRObj
    {
        public Phrase(object parent) : base(parent)
        {
            // The phrase text starts as whatever name holds after the base constructor has run.
            definedPhrase = name;
        }

        public Phrase(object parent, string name, string definedPhrase)
            : base(parent)
        {
            // Direct field writes raise no notification and leave MemberModified unchanged.
            this.name = name;
            this.definedPhrase = definedPhrase;
        }

        public string definedPhrase = "";

        public override void Serialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.Serialize(stream, formatter);
            formatter.Serialize(stream, definedPhrase);
        }

        public override bool DeSerialize(System.IO.Stream stream, System.Runtime.Serialization.IFormatter formatter)
        {
            base.DeSerialize(stream, formatter);
            definedPhrase = (string)(formatter.Deserialize(stream));
            MemberModified = false;
            return true;
        }

        public void CopyFrom(Phrase phrase)
        {
            Name = phrase.Name;
            // Sets the text from the other phrase's text, so after the copy both fields match
            // the source phrase.
            DefinedPhrase = phrase.DefinedPhrase;
            // The setters above notify the owner list when a value differs, and this line then
            // clears the modified flag that those setters set.
            MemberModified = false;
        }

        public virtual void OnRecordChanged()
        {
            if (OwnerList != null) OwnerList.OnRecordChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, OwnerList.IndexOf(this)));
        }

        private PhraseList ownerList = null;
        internal virtual PhraseList OwnerList
        {
            get { return ownerList; }
            set { ownerList = value; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                if (Name == value) return;
                name = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public string DefinedPhrase
        {
            get { return definedPhrase; }
            set
            {
                if (DefinedPhrase == value) return;
                definedPhrase = value;
                OnRecordChanged();
                MemberModified = true;
            }
        }

        public int IndexInList
        {
            // Searches the parent rather than OwnerList, and the cast throws if the parent is not
            // a PhraseList.
            get { return ((PhraseList)(base.parent)).IndexOf(this); }
        }
    }
}
