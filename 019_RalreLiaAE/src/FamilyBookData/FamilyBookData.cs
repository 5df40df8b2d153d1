/*
 * Groups one family head, up to four wives and up to twenty children as separate fixed properties
 * rather than a collection. Each slot is null until assigned. Nothing here fills the slots in
 * order, counts them, or stops the same object from being put into two slots, so code walking a
 * family must visit every property and skip nulls.
 */
namespace RalreLia.AE.FamilyBookData
{
    public class FamilyBookData
    {
        /// <summary>
        /// Slots keep object references, so a record changed after it is assigned is also seen
        /// through this object.
        /// </summary>
        private FamilyHeadData familyHead;

        public FamilyHeadData FamilyHead
        {
            get { return familyHead; }
            set { familyHead = value; }
        }
        /// <summary>
        /// Wife slots are numbered from 1; a fifth wife has no place without adding another field
        /// and property pair.
        /// </summary>
        private WifeData wife1;

        public WifeData Wife1
        {
            get { return wife1; }
            set { wife1 = value; }
        }
        /// <summary>
        /// No slot depends on another: Wife2 may be set while Wife1 stays null.
        /// </summary>
        private WifeData wife2;

        public WifeData Wife2
        {
            get { return wife2; }
            set { wife2 = value; }
        }
        private WifeData wife3;

        public WifeData Wife3
        {
            get { return wife3; }
            set { wife3 = value; }
        }
        private WifeData wife4;

        public WifeData Wife4
        {
            get { return wife4; }
            set { wife4 = value; }
        }
        /// <summary>
        /// Child slots run from Child1 to Child20, and an empty slot between filled ones is
        /// allowed, since no property checks its neighbours.
        /// </summary>
        private ChildData child1;

        public ChildData Child1
        {
            get { return child1; }
            set { child1 = value; }
        }
        private ChildData child2;

        public ChildData Child2
        {
            get { return child2; }
            set { child2 = value; }
        }
        private ChildData child3;

        public ChildData Child3
        {
            get { return child3; }
            set { child3 = value; }
        }
        private ChildData child4;

        public ChildData Child4
        {
            get { return child4; }
            set { child4 = value; }
        }
        private ChildData child5;

        public ChildData Child5
        {
            get { return child5; }
            set { child5 = value; }
        }
        private ChildData child6;

        public ChildData Child6
        {
            get { return child6; }
            set { child6 = value; }
        }
        private ChildData child7;

        public ChildData Child7
        {
            get { return child7; }
            set { child7 = value; }
        }
        private ChildData child8;

        public ChildData Child8
        {
            get { return child8; }
            set { child8 = value; }
        }
        private ChildData child9;

        public ChildData Child9
        {
            get { return child9; }
            set { child9 = value; }
        }
        private ChildData child10;

        public ChildData Child10
        {
            get { return child10; }
            set { child10 = value; }
        }
        private ChildData child11;

        public ChildData Child11
        {
            get { return child11; }
            set { child11 = value; }
        }
        private ChildData child12;

        public ChildData Child12
        {
            get { return child12; }
            set { child12 = value; }
        }
        private ChildData child13;

        public ChildData Child13
        {
            get { return child13; }
            set { child13 = value; }
        }
        private ChildData child14;

        public ChildData Child14
        {
            get { return child14; }
            set { child14 = value; }
        }
        private ChildData child15;

        public ChildData Child15
        {
            get { return child15; }
            set { child15 = value; }
        }
        private ChildData child16;

        public ChildData Child16
        {
            get { return child16; }
            set { child16 = value; }
        }
        private ChildData child17;

        public ChildData Child17
        {
            get { return child17; }
            set { child17 = value; }
        }
        private ChildData child18;

        public ChildData Child18
        {
            get { return child18; }
            set { child18 = value; }
        }
        private ChildData child19;

        public ChildData Child19
        {
            get { return child19; }
            set { child19 = value; }
        }
        /// <summary>
        /// Child20 is the last slot, so a family with more children cannot be stored whole in this
        /// object.
        /// </summary>
        private ChildData child20;

        public ChildData Child20
        {
            get { return child20; }
            set { child20 = value; }
        }	
	}
}
