<?xml version="1.0" encoding="utf-8"?>
<!-- Renders the XmlSerializer form of PrintSharedMemory as one HTML section: a protocol's part only
     when its list has entries, one table per device entry. A cell with RowSpan 0 lies under a merged
     cell above it and is not written; RowSpan n above 1 merges n rows. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="/PrintSharedMemory">
    <div>
      <h1><xsl:value-of select="Title"/></h1>
      <xsl:if test="ModbusTCPServer/*">
        <h2><xsl:value-of select="ModbusTCPServerLabel"/></h2>
        <xsl:apply-templates select="ModbusTCPServer/*"/>
      </xsl:if>
      <xsl:if test="EthernetIPAdapter/*">
        <h2><xsl:value-of select="EthernetIPAdapterLabel"/></h2>
        <xsl:apply-templates select="EthernetIPAdapter/*"/>
      </xsl:if>
      <xsl:if test="CCLinkIEFieldBasicSlave/*">
        <h2><xsl:value-of select="CCLinkIEFieldBasicSlaveLabel"/></h2>
        <table>
          <tr><th><xsl:value-of select="NumberOfOccupiedStationLabel"/></th><td><xsl:value-of select="NumberOfOccupiedStation"/></td></tr>
        </table>
        <xsl:apply-templates select="CCLinkIEFieldBasicSlave/*"/>
      </xsl:if>
    </div>
  </xsl:template>

  <!-- One device entry: its name, then its rows as given. -->
  <xsl:template match="*[DeviceData]">
    <h3><xsl:value-of select="DeviceName"/></h3>
    <table>
      <xsl:for-each select="DeviceData/*">
        <tr>
          <xsl:for-each select="*[RowSpan != 0]">
            <td>
              <xsl:if test="RowSpan &gt; 1"><xsl:attribute name="rowspan"><xsl:value-of select="RowSpan"/></xsl:attribute></xsl:if>
              <xsl:value-of select="Text"/>
            </td>
          </xsl:for-each>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
