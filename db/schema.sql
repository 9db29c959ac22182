-- patientcount database: the tables that the DataContext classes read and write, and the two
-- reports that the windows print. Load it into an empty database:
--   psql -h 127.0.0.1 -U postgres -d patientcount -f db/schema.sql

CREATE TABLE tb_item (
    itemid uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    itemcode text,
    itembarcode text,
    itemname text,
    itemproperties text,
    itemtypename text,
    itemunit text,
    itemcountry text,
    itemcompany text,
    itemwrap text,
    itemnumber text,
    itemcanreturn boolean NOT NULL DEFAULT false,
    itemquantity double precision NOT NULL DEFAULT 0,
    itemenable boolean NOT NULL DEFAULT true,
    itemnote text,
    itemversion integer NOT NULL DEFAULT 0,
    itemshow boolean NOT NULL DEFAULT true,
    itemlevel text,
    itemuse text,
    itemcontent text,
    itemtypeid integer NOT NULL DEFAULT 1,
    itemusermanual text,
    itemselltypeid integer NOT NULL DEFAULT 0,
    itemstt20 integer NOT NULL DEFAULT 0,
    itembidding boolean NOT NULL DEFAULT false
);

-- shortcuttype: 1 dose, 2 usage, 3 doctor's note, 4 diagnosis.
CREATE TABLE tb_shortcut (
    shortcutid serial PRIMARY KEY,
    shortcutcode text,
    shortcutvalue text,
    shortcuttype integer NOT NULL,
    shortcutenable boolean NOT NULL DEFAULT true
);

CREATE TABLE tb_prescription (
    prescriptionid serial PRIMARY KEY,
    prescriptioncode text,
    prescriptiondate timestamp NOT NULL DEFAULT now(),
    patientcode integer NOT NULL DEFAULT 0,
    patientname text,
    patientaddress text,
    patientage text,
    patientdiagnose text,
    patientbirthdayyear integer NOT NULL DEFAULT 0,
    doctorcode text,
    doctorname text,
    doctornote text,
    doctorroomid integer NOT NULL DEFAULT 0,
    patientgender text,
    patientweight double precision NOT NULL DEFAULT 0,
    doctorid integer NOT NULL DEFAULT 0,
    doctordepartmentname text,
    doctorphonenumber text,
    patientidentificationnumber text,
    patientbirthday text,
    patientinsurancecode text,
    patientphone text,
    nuoiduong text,
    prescription_enable boolean NOT NULL DEFAULT true
);

CREATE TABLE tb_prescriptiondetal (
    prescriptiondetalid serial PRIMARY KEY,
    prescriptionid integer NOT NULL,
    pd_itemid uuid,
    pd_itemcode text,
    dosage text,
    usermanual text,
    pd_itemunit text,
    pd_itemquatity double precision NOT NULL DEFAULT 0,
    pd_itemname text,
    pd_itemuse text,
    pd_itemtypeid integer NOT NULL DEFAULT 1,
    pd_enable boolean NOT NULL DEFAULT true
);
CREATE INDEX ON tb_prescriptiondetal (prescriptionid);

CREATE TABLE tb_medicinetemplate (
    medicinetemplateid serial PRIMARY KEY,
    medicinetemplatename text,
    medicinetemplateusers integer[],
    medicinetemplateenable boolean NOT NULL DEFAULT true,
    medicinetemplatedate timestamp NOT NULL DEFAULT now()
);

CREATE TABLE tb_medicinetemplatedetal (
    medicinetemplatedetalid serial PRIMARY KEY,
    medicinetemplateid integer NOT NULL,
    itemcode text,
    itemname text,
    itemproperties text,
    itemnote text,
    itemquantity double precision NOT NULL DEFAULT 0,
    itemunit text,
    itemlieudung text,
    itemhdsd text,
    itemuse text,
    mt_itemtypeid integer NOT NULL DEFAULT 1
);
CREATE INDEX ON tb_medicinetemplatedetal (medicinetemplateid);

-- reportvalue holds the Word template (.docx); it stays empty until one is loaded through WindowSetup.
CREATE TABLE tb_report (
    reportid uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    reportdate timestamp NOT NULL DEFAULT now(),
    reportname text,
    reportvalue bytea,
    reporttype integer NOT NULL,
    reportuser integer NOT NULL DEFAULT 0,
    report_masterid uuid,
    reportenable boolean NOT NULL DEFAULT true,
    reportprintsize integer NOT NULL DEFAULT 0,
    reportsql text
);

-- reportdetaltype 1: textfind is replaced by the column textreplace of the report's reportsql row;
-- 2: textfind is replaced by the prescription's barcode; 3: textfind's paragraph is replaced by the
-- table of the rows of reportdetasql (name, quantity, unit, dosage, usage), whose parameters are the
-- columns of the reportsql row.
CREATE TABLE tb_reportdetal (
    reportdetalid uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    reportid uuid NOT NULL REFERENCES tb_report (reportid),
    reportdetaltype integer NOT NULL,
    textfind text,
    textreplacetype integer NOT NULL DEFAULT 0,
    reportdetasql text,
    textreplace text
);

-- Report 1, the prescription sheet, lists the lines of type 1; report 2, the consultation sheet, the others.
INSERT INTO tb_report (reportname, reporttype, reportsql) VALUES
('Đơn thuốc', 1, 'SELECT prescriptionid, to_char(prescriptiondate, ''DD/MM/YYYY HH24:MI'') AS prescriptiondate, patientcode, patientname, patientaddress, patientage, patientgender, patientweight, patientbirthday, patientbirthdayyear, patientinsurancecode, patientphone, patientidentificationnumber, patientdiagnose, doctornote, doctorname, doctorcode, doctordepartmentname, doctorphonenumber, nuoiduong FROM tb_prescription WHERE prescriptionid = @id'),
('Đơn tư vấn', 2, 'SELECT prescriptionid, to_char(prescriptiondate, ''DD/MM/YYYY HH24:MI'') AS prescriptiondate, patientcode, patientname, patientaddress, patientage, patientgender, patientweight, patientbirthday, patientbirthdayyear, patientinsurancecode, patientphone, patientidentificationnumber, patientdiagnose, doctornote, doctorname, doctorcode, doctordepartmentname, doctorphonenumber, nuoiduong FROM tb_prescription WHERE prescriptionid = @id');

INSERT INTO tb_reportdetal (reportid, reportdetaltype, textfind, textreplace, reportdetasql)
SELECT r.reportid, d.reportdetaltype, d.textfind, d.textreplace,
       CASE WHEN d.reportdetaltype = 3 THEN
           'SELECT pd_itemname, pd_itemquatity, pd_itemunit, dosage, usermanual FROM tb_prescriptiondetal WHERE prescriptionid = @prescriptionid AND pd_enable AND '
           || CASE WHEN r.reporttype = 1 THEN 'pd_itemtypeid = 1' ELSE 'pd_itemtypeid <> 1' END
           || ' ORDER BY prescriptiondetalid'
       END
FROM tb_report r
CROSS JOIN (VALUES
    (1, '[prescriptionid]', 'prescriptionid'),
    (1, '[prescriptiondate]', 'prescriptiondate'),
    (1, '[patientcode]', 'patientcode'),
    (1, '[patientname]', 'patientname'),
    (1, '[patientaddress]', 'patientaddress'),
    (1, '[patientage]', 'patientage'),
    (1, '[patientgender]', 'patientgender'),
    (1, '[patientweight]', 'patientweight'),
    (1, '[patientbirthday]', 'patientbirthday'),
    (1, '[patientbirthdayyear]', 'patientbirthdayyear'),
    (1, '[patientinsurancecode]', 'patientinsurancecode'),
    (1, '[patientphone]', 'patientphone'),
    (1, '[patientidentificationnumber]', 'patientidentificationnumber'),
    (1, '[patientdiagnose]', 'patientdiagnose'),
    (1, '[doctornote]', 'doctornote'),
    (1, '[doctorname]', 'doctorname'),
    (1, '[doctorcode]', 'doctorcode'),
    (1, '[doctordepartmentname]', 'doctordepartmentname'),
    (1, '[doctorphonenumber]', 'doctorphonenumber'),
    (1, '[nuoiduong]', 'nuoiduong'),
    (2, '[barcode]', NULL),
    (3, '[medicines]', NULL)
) AS d (reportdetaltype, textfind, textreplace)
WHERE r.reporttype IN (1, 2);
